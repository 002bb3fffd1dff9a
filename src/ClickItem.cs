/*
 * Keeps an item locked until its mini-game is finished. At start, dragging, hovering and the real
 * graphics are off, and a press before completion forces any drag to stop and return to its start.
 * SwapGraphicsWhenMiniGameIsCompleted shows the real graphics, turns dragging back on and disables
 * this component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickItem : MonoBehaviour, IPointerDownHandler
{
    public GameObject actualItemGraphics;
    public GameObject miniGameNotPlayedGraphics;

    public bool miniGameCompleted;

    public GameObject miniGamePanel;

    // Use this for initialization
    void Start()
    {
        GetComponent<ItemDragScript>().enabled = false;
        GetComponent<HoldItemOverItem>().enabled = false;
        actualItemGraphics.SetActive(false);
    }
    
    public void OnPointerDown (PointerEventData eventData)
    {
        // Before completion, each press cancels a drag the player may have started and sends the
        // item back to its start position.
        if (!miniGameCompleted)
        {
			GetComponent<ItemDragScript>().enabled = false;
			GetComponent<ItemDragScript>().isHoldingItem = false;
			GetComponent<ItemDragScript>().returningToStartPosition = true;
			GetComponent<HoldItemOverItem>().enabled = false;
        }
    }

    public void SwapGraphicsWhenMiniGameIsCompleted()
    {
        miniGameCompleted = true;
        actualItemGraphics.SetActive(true);
        miniGameNotPlayedGraphics.SetActive(false);
        GetComponent<ItemDragScript>().enabled = true;
        GetComponent<HoldItemOverItem>().enabled = true;
        enabled = false;
        // The hover component is pointed at the Animator on the graphics that are now visible.
        GetComponent<HoldItemOverItem>().anim = actualItemGraphics.GetComponent<Animator>();
    }
}
