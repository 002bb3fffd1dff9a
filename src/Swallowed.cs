/*
 * Draggable copy of the object found by the X-ray. Dropping it on the collider named TrashCan
 * tosses it into the bin and restores and frees the scanned object stored in
 * CleanUpLevelManager.scannedObjectColl. It then reports ScannedObjectCleaned, triggers the exit
 * button, and hides both itself and its image in the X-ray.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Swallowed : DragableObject
{
    public Animator trashCanAnimator;
    public Image trashImage;
    public Button buttonExit;
    public GameObject swallowedInRentgen;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "TrashCan")
        {
            trashImage.sprite = GetComponent<Image>().sprite;
            trashCanAnimator.Play("Toss");
            CleanUpLevelManager.scannedObjectColl.transform.GetChild(0).GetComponent<Animator>().SetBool("IsHolding", false);
            CleanUpLevelManager.scannedObjectColl.transform.localScale = Vector3.one;
            CleanUpLevelManager.scannedObjectColl.transform.GetComponent<ObjectMovementScript>().enabled = true;
            CleanUpLevelManager.scannedObjectColl.transform.GetComponent<ObjectMovementScript>().InitializeMovement(Random.Range(0f, 0.5f), 15, 0, 0, false, false);
            // Disabling the scanned object's collider keeps Rentgen from scanning it again.
            CleanUpLevelManager.scannedObjectColl.enabled = false;
            GameObject.Find("CleanUpLevelManager").GetComponent<CleanUpLevelManager>().ScannedObjectCleaned();
            buttonExit.onClick.Invoke();
            // BackToStartPosition runs before the object is deactivated, so it sits at its start
            // the next time Rentgen shows it.
            BackToStartPosition();
            swallowedInRentgen.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    protected override void BeginDragMethod()
    {
        
    }

    protected override void EndDragMethod()
    {
        
    }

    void BinDepart()
    {
        
    }
}
