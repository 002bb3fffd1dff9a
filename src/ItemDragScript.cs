using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A doctor item that follows the pointer while held and glides back to where it started once let
/// go.
/// </summary>
public class ItemDragScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Share of the remaining way back covered per second.
    /// </summary>
    public float returnSpeed = 10;

    public bool isHoldingItem;
    public bool returningToStartPosition;

    Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isHoldingItem = true;
        returningToStartPosition = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isHoldingItem = false;
        returningToStartPosition = true;
    }

    void Update()
    {
        if (isHoldingItem)
        {
            Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            v3.z = startPosition.z;
            transform.position = v3;
        }
        else if (returningToStartPosition)
        {
            transform.position = Vector3.Lerp(transform.position, startPosition, returnSpeed * Time.deltaTime);
            if (Vector3.Distance(transform.position, startPosition) < 0.1f)
            {
                transform.position = startPosition;
                returningToStartPosition = false;
            }
        }
    }
}
