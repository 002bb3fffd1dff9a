using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the clean-up tools and puzzle pieces. While isDragable, a drag moves the object with the
/// pointer (offsetVector away from it); a release sends it back to where it started.
/// </summary>
public abstract class DragableObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool isDragable = true;

    protected Vector3 startPos;
    protected Transform parent;
    protected Vector3 offsetVector;

    bool dragging;

    void Start()
    {
        startPos = transform.localPosition;
        parent = transform.parent;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isDragable) return;
        dragging = true;
        BeginDragMethod();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging || !isDragable) return;
        transform.position = Camera.main.ScreenToWorldPoint(eventData.position) + offsetVector;
        DragMethod();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging) return;
        dragging = false;
        EndDragMethod();
        if (isDragable)
            BackToStartPosition();
    }

    protected virtual void BeginDragMethod() { }

    protected virtual void DragMethod() { }

    protected virtual void EndDragMethod() { }

    public void BackToStartPosition()
    {
        transform.SetParent(parent);
        transform.localPosition = startPos;
    }

    /// <summary>
    /// The tool's task is done: a drag under way ends as a release would, and the tool goes back to
    /// its start for good.
    /// </summary>
    public void FinishItem()
    {
        if (dragging)
        {
            dragging = false;
            EndDragMethod();
        }
        BackToStartPosition();
        isDragable = false;
    }
}
