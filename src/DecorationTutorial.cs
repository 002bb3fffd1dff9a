/*
 * Runs a one-time hand tutorial in the decoration screen. StartTutorial locks the scroll views,
 * the footer buttons and every list button except the first fish button, then plays a tapping
 * animation over that button. ButtonClicked picks up the fish that button added, and a second
 * later FreezeAndDragFish stops it and plays a tap-and-drag animation. StartAnimateHand and
 * StopAnimateHand move the hand toward the bucket and back to the fish. EndTutorial, which
 * FishDragScript calls when the demonstration fish is trashed, sets
 * GlobalVariables.decoTutorialShown and unlocks the buttons; that flag makes the tutorial destroy
 * itself at start on later visits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DecorationTutorial : MonoBehaviour
{
    public Transform mainTank;
    public Transform fishContentHolder;
    public Transform decoContentHolder;
    public Scrollbar fishScrollBar;
    public Scrollbar decoScrollBar;

    public Transform bucket;
    public float handSpeed;
    /// <summary>
    /// The first child holds the hand graphic, which is hidden except while a prompt is showing.
    /// </summary>
    GameObject hand;
    /// <summary>
    /// Stays null until ButtonClicked sets it, which is why StopAnimateHand checks it.
    /// </summary>
    Transform fish;

    // Use this for initialization
    void Start ()
    {
        if(GlobalVariables.decoTutorialShown)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs once.
            Destroy(gameObject);
        }

        hand = transform.GetChild(0).gameObject;
        hand.SetActive(false);
     }

    public void StartTutorial()
    {
        DeactivateButtons();

        // Moving the tutorial object onto the first fish button makes the tapping hand appear over
        // it.
        transform.position = fishContentHolder.GetChild(0).position;
        hand.SetActive(true);
        GetComponent<Animator>().Play("HandTapping");
    }

    public void ButtonClicked()
    {
        if(!GlobalVariables.decoTutorialShown)
        {
            // Disabling the first fish button stops further taps while the demonstration runs.
            fishContentHolder.GetChild(0).GetComponent<Button>().interactable = false;
            // The fish to demonstrate with is the one fish button 0 has just added: the tank's last
            // child.
            fish = mainTank.GetChild(mainTank.childCount - 1);
            hand.SetActive(false);

            // FreezeAndDragFish is called by name after one second, so renaming that method
            // silently breaks this step.
            Invoke("FreezeAndDragFish", 1f);
        }
    }

    public void EndTutorial()
    {
        StopAllCoroutines();

        GlobalVariables.decoTutorialShown = true;
        ActivateButtons();
        hand.SetActive(false);
    }

    public void FreezeAndDragFish()
    {
        // Stopping the movement component keeps the fish still, so the hand stays on it while it
        // animates.
        fish.GetComponent<ObjectMovementScript>().enabled = false;
        
        transform.position = fish.position;
        hand.SetActive(true);

        GetComponent<Animator>().Play("HandTapAndDrag");
    }

    public void StartAnimateHand()
    {
        // The coroutine is started by string name so that StopCoroutine("AnimateHand") can find
        // it.
        StartCoroutine("AnimateHand");
    }

    public void StopAnimateHand()
    {
        StopCoroutine("AnimateHand");
        if (fish != null)
            transform.position = fish.position;
    }

    IEnumerator AnimateHand()
    {
        // Each physics step moves the hand at most handSpeed*fixedDeltaTime toward the bucket, and
        // the loop ends within 0.1 of it; for example, speed 10 with a 0.02 step gives 0.2 units
        // per step.
        while (Vector3.Distance(transform.position, bucket.position) > 0.1f)
        {
            yield return new WaitForFixedUpdate();
            transform.position = Vector3.MoveTowards(transform.position, bucket.position, handSpeed * Time.fixedDeltaTime);
        }

        StopCoroutine("AnimateHand");
    }

    public void DeactivateButtons()
    {
        fishScrollBar.enabled = false;
        decoScrollBar.enabled = false;
        // Assumes the ScrollRect sits on the grandparent of each content holder.
        fishContentHolder.parent.parent.GetComponent<ScrollRect>().enabled = false;
        decoContentHolder.parent.parent.GetComponent<ScrollRect>().enabled = false;
        GameObject.Find("Canvas/Footer/ShopButton").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas/Footer/ClearButton").GetComponent<Button>().interactable = false;
        GameObject.Find("Canvas/Footer/HomeButtonCheck").GetComponent<Button>().interactable = false;

        for (int i = 0; i < fishContentHolder.childCount; i++)
        {
            fishContentHolder.GetChild(i).GetComponent<Button>().interactable = false;
            // Child 1 of each list entry carries its own button, which is locked as well.
            fishContentHolder.GetChild(i).GetChild(1).GetComponent<Button>().interactable = false;
        }

        for (int i = 0; i < decoContentHolder.childCount; i++)
        {
            decoContentHolder.GetChild(i).GetComponent<Button>().interactable = false;
            decoContentHolder.GetChild(i).GetChild(1).GetComponent<Button>().interactable = false;
        }

        // After the loops, only the first fish button is enabled again, and its child 1 is hidden.
        fishContentHolder.GetChild(0).GetComponent<Button>().interactable = true;
        fishContentHolder.GetChild(0).GetChild(1).gameObject.SetActive(false);
    }

    public void ActivateButtons()
    {
        fishScrollBar.enabled = true;
        decoScrollBar.enabled = true;
        fishContentHolder.parent.parent.GetComponent<ScrollRect>().enabled = true;
        decoContentHolder.parent.parent.GetComponent<ScrollRect>().enabled = true;        

        // Unless GlobalVariables.unlockAll is set, the first fish entry's child 1, hidden by
        // DeactivateButtons, is shown again.
        if (!GlobalVariables.unlockAll)
        {
            fishContentHolder.GetChild(0).GetComponent<Button>().interactable = false;        
            fishContentHolder.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }

        for (int i = 0; i < fishContentHolder.childCount; i++)
        {
            fishContentHolder.GetChild(i).GetComponent<Button>().interactable = true;
            fishContentHolder.GetChild(i).GetChild(1).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < decoContentHolder.childCount; i++)
        {
            decoContentHolder.GetChild(i).GetComponent<Button>().interactable = true;
            decoContentHolder.GetChild(i).GetChild(1).GetComponent<Button>().interactable = true;
        }

        GameObject.Find("Canvas/Footer/ShopButton").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas/Footer/ClearButton").GetComponent<Button>().interactable = true;
        GameObject.Find("Canvas/Footer/HomeButtonCheck").GetComponent<Button>().interactable = true;
    }
}
