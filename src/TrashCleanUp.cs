/*
 * Grabber drag tool for trash. Touching an object named Trash while empty pins it to pinPoint and
 * calls the bin in. Touching TrashCan while holding trash tosses it and reports TossGarbage.
 * Ending a drag sends the bin away and puts any held trash back where it was.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrashCleanUp : DragableObject
{
    public Animator trashCanAnimator;
    public Image trashImage;
    public Transform pinPoint;
    public Transform dragPoint;
    public List<GameObject> targets = new List<GameObject>();
	
    private Transform trash;
    private Transform trashParent;
    private Vector3 trashStartPos;
    private bool trashPickedUp;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Trash" && trashPickedUp == false)
        {
            // The bin is called only if its current animator state is tagged NotShown, so the
            // arrival is not replayed while the bin is already shown.
            if (trashCanAnimator.GetCurrentAnimatorStateInfo(0).IsTag("NotShown"))
            {
                trashCanAnimator.Play("BinArrive");
            }
            trashPickedUp = true;
            trash = other.transform;
            trash.GetChild(0).gameObject.SetActive(false);
            // Parent and local position are saved so EndDragMethod can put back trash that was not
            // thrown.
            trashStartPos = trash.localPosition;
            trashParent = trash.transform.parent;
            trash.SetParent(transform);
            trash.localPosition = pinPoint.localPosition;
        }

        if(other.name == "TrashCan" && trashPickedUp)
        {
            trashImage.sprite = trash.GetComponent<Image>().sprite;
            trashCanAnimator.Play("Toss", 0, 0);
            trash.gameObject.SetActive(false);
            trashPickedUp = false;
            GameObject.Find("CleanUpLevelManager").GetComponent<CleanUpLevelManager>().TossGarbage();
        }
    }

    protected override void BeginDragMethod()
    {
        offsetVector = transform.position - dragPoint.position;
        for (int i = 0; i < targets.Count; i++)
        {
            // activeSelf filters out trash already tossed, since tossing deactivates it.
            if (targets[i].activeSelf)
            {
                targets[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }
    protected override void EndDragMethod()
    {
		if (!trashCanAnimator.GetCurrentAnimatorStateInfo(0).IsTag("NotShown"))
        {
            trashCanAnimator.Play("BinDepart");
        }
        if (trashPickedUp)
        {
            trash.SetParent(trashParent);
            trash.localPosition = trashStartPos;
            // SetParent keeps world scale and so alters localScale under the tool; it is forced
            // back to one here.
            trash.localScale = Vector3.one;
            trashPickedUp = false;
        }
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].activeSelf)
            {
                targets[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
