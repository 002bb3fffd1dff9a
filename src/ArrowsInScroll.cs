/*
 * Picks which arrow blink animation a vertical scroll view shows from its scroll position. It does
 * this once at start, after jumping to the top, and again each time a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ArrowsInScroll : MonoBehaviour, IEndDragHandler
{
    public Animator arrowsAnimator;

    private float tempScrollValue;
    private ScrollRect sr;

    // Use this for initialization
    void Start()
    {
        sr = GetComponent<ScrollRect>();
        sr.verticalNormalizedPosition = 1;
        UpdateArrows();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        UpdateArrows();
    }

    public void UpdateArrows()
    {
        tempScrollValue = sr.verticalNormalizedPosition;

        // verticalNormalizedPosition runs from 1 at the top to 0 at the bottom. For example, 0.9
        // plays BotBlinking, 0.1 plays TopBlinking and 0.5 plays BothBlinking.
        if (tempScrollValue > 0.8f)
        {
            arrowsAnimator.Play("BotBlinking", 0, 0);
            Debug.Log("State 0");
        }
        else if (tempScrollValue < 0.2f)
        {
            arrowsAnimator.Play("TopBlinking", 0, 0);
            Debug.Log("State 2");
        }
        else
        {
            arrowsAnimator.Play("BothBlinking", 0, 0);
            Debug.Log("State 1");
        }
    }
}
