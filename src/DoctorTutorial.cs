/*
 * Shows a hint hand over the first unfinished item among the active children of itemsHolder.
 * ShowHand waits while the static pause flag is set and then for 3.2 seconds. It moves this object
 * onto the chosen item and, half a second later, shows the hand and plays the tap-and-drag
 * animation. Each mouse press cancels the hint and each release starts a new search. AnimateHand
 * glides the object toward target and is started and stopped through the public methods.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class DoctorTutorial : MonoBehaviour {

    public Transform itemsHolder;

    public Transform target;

    GameObject currentObject;

    GameObject hand;

    float distance;

    GameObject go;

    /// <summary>
    /// Static, so every DoctorTutorial shares it; ShowHand polls it each frame until
    /// UnpauseTutorial clears it.
    /// </summary>
    public static bool tutorialPaused = false;

	// Use this for initialization
	void Start () {
        // The first child is the visible hand; it stays hidden until ShowHand finds an item.
        hand = transform.GetChild(0).gameObject;
        hand.SetActive(false);
    }

    public void StartTutorial()
    {
        // Started by name so StopShowHand can cancel it with StopCoroutine by name.
        StartCoroutine("ShowHand");
    }

	// Update is called once per frame
	void Update () {

        // A press hides any hint, and a release restarts the search, so a hint appears only 3.7
        // seconds (3.2 + 0.5) after release with no new press.
        if (Input.GetMouseButtonDown(0))    //Mouse down
        {
            StopShowHand();
            StopAnimateHand();
        }

        if (Input.GetMouseButtonUp(0))      //Mouse up
        {
            StartShowHand();
        }

	}

    IEnumerator ShowHand()
    {
        while (tutorialPaused)
        {
            yield return null;
        }

        yield return new WaitForSeconds(3.2f);
        //Namestiti ruku miska preko prvog nezavrsenog itema
        currentObject = null;
        // The first matching child wins, so hierarchy order decides which item is hinted.
        for (int i = 0; i < itemsHolder.childCount; i++)
        {
            go = itemsHolder.GetChild(i).gameObject;
            if (go.activeInHierarchy)
            {
                if (go.GetComponent<HoldItemOverItem>() != null && !go.GetComponent<HoldItemOverItem>().CheckIfAllItemsAreFinished())
                {
                    Debug.Log(go.name + " Has holding script needs another item? " + go.GetComponent<HoldItemOverItem>().itemNeedsToBeDoneBeforeThisOne);
                    // With a prerequisite, the hand points here only once the prerequisite is
                    // finished; otherwise it points at the prerequisite.
                    if (go.GetComponent<HoldItemOverItem>().itemNeedsToBeDoneBeforeThisOne)
                    {
                        
                        Debug.Log(go.name + " Has holding script another item completed? " + go.GetComponent<HoldItemOverItem>().itemThatNeedToBeDone.GetComponent<HoldItemOverItem>().CheckIfAllItemsAreFinished());
                        if (go.GetComponent<HoldItemOverItem>().itemThatNeedToBeDone.GetComponent<HoldItemOverItem>().CheckIfAllItemsAreFinished())
                        {
                            currentObject = go;
                            transform.position = currentObject.transform.position;
                            break;
                        }
                        else
                        {
                            currentObject = go.GetComponent<HoldItemOverItem>().itemThatNeedToBeDone.gameObject;
                            transform.position = currentObject.transform.position;
                            break;
                        }
                    }
                    else
                    {
                        currentObject = go;
                        transform.position = currentObject.transform.position;
                        break;
                    }
                }
                else if (go.GetComponent<TapingItem>() != null &&  !go.GetComponent<TapingItem>().CheckIfAllItemsAreFinished())
                {
                    // Taping items are hinted without any prerequisite check.
                    currentObject = go;
                    transform.position = currentObject.transform.position;
                    break;
                }
            }
        }

        // The hand shows only when an unfinished item was found.
        if (currentObject == null) yield break;
        yield return new WaitForSeconds(0.5f);
        hand.SetActive(true);
        GetComponent<Animator>().Play("HandTapAndDrag");
    }

    IEnumerator AnimateHand()
    {
        // The starting gap is captured once, so the step stays constant and the gap closes in
        // about one second: 5 units with fixedDeltaTime 0.02 moves 0.1 per step, about 50 steps,
        // until within 0.1 units.
        distance = Vector3.Distance(transform.position, target.position);
        while (Vector3.Distance(transform.position, target.position) > 0.1f)
        {
            yield return new WaitForFixedUpdate();
            transform.position = Vector3.MoveTowards(transform.position, target.position, distance * Time.fixedDeltaTime);
        }
       
    }

    void StartShowHand()
    {
        StartCoroutine("ShowHand");
    }

    void StopShowHand()
    {
        StopCoroutine("ShowHand");
        // Switching to "New State" stops the tap-and-drag animation along with hiding the hand.
        GetComponent<Animator>().Play("New State");
        hand.SetActive(false);
    }

    public void StartAnimateHand()
    {
        StartCoroutine("AnimateHand");
    }

    public void StopAnimateHand()
    {
        StopCoroutine("AnimateHand");
        
        // Snaps back onto the hinted item so the next hint starts there; skipped when no item was
        // found.
        if (currentObject != null)
        {
            Debug.Log("Position set to: " + currentObject.name);
            transform.position = currentObject.transform.position;
        }
    }

    public void UnpauseTutorial()
    {
        tutorialPaused = false;
    }
}
