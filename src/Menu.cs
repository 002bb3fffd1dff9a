/*
 * Wraps a panel whose Animator bool "IsOpen" drives showing and hiding. Awake caches the Animator
 * and zeroes the RectTransform offsets so the panel fills its anchors.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    private Animator _animtor;

    public bool IsOpen
    {
        get
        {
            return _animtor.GetBool("IsOpen");
        }
        set
        {
            _animtor.SetBool("IsOpen",value);
        }
    }

    public void Awake()
    {
        _animtor = GetComponent<Animator>();

        RectTransform rectTransform = GetComponent<RectTransform>();

        rectTransform.offsetMax = rectTransform.offsetMin = new Vector2(0, 0);
    }

    public void ResetObject()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so the name must match an active object, which
    /// is then deactivated.
    /// </summary>
    public void DisableObject(string gameObjectName)
    {
        GameObject objectToDisable = GameObject.Find(gameObjectName);
        if(objectToDisable != null)
        {
            if (objectToDisable.activeSelf)
            {
                objectToDisable.SetActive(false);
            }
        }
    }
   
}
