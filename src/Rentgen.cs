/*
 * X-ray drag tool whose first child holds one bone image per target, kept over the targets every
 * frame. Touching a target records it in CleanUpLevelManager.scannedObjectColl, stops dragging of
 * this tool and the scissors, glides onto the target and plays the Rentgen animation.
 * ShowRentgenPopUp then fills the Swallowed item from the matching bone image and opens the
 * pop-up. BackToStartRentgen returns the tool to its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Rentgen : DragableObject
{
    public Transform bones;
    public Swallowed swallowed;
    public GameObject popUpRentgen;
    public Transform dragPoint;
    public Animator trashCanAnimator;
    public List<GameObject> targets = new List<GameObject>();

    private Transform target;
    private Vector3 tempScale;

    private void Update()
    {
        RepositionBones();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(targets.Contains(other.gameObject))
        {
            swallowed.gameObject.SetActive(true);
            CleanUpLevelManager.scannedObjectColl = other;
            target = other.transform;
            isDragable = false;
            GameObject.Find("Canvas/ToolsHolder/Tools1/Scissors").GetComponent<Scissors>().isDragable = false;
            // The target's scale is kept so the bone layer can match it in ShowRentgenPopUp.
            tempScale = other.transform.localScale;
            // Stopping coroutines first prevents two Approach runs from chasing different targets.
            StopAllCoroutines();
            StartCoroutine("Approach");
        }
    }

    IEnumerator Approach()
    {
        while(Vector3.Distance(transform.position, target.position) > 0.1f)
        {
            // Each frame covers 5% of the remaining gap, so 2 units becomes 1.9; the loop ends
            // only once the tool is within 0.1 units.
            transform.position = Vector3.Lerp(transform.position, target.position, 0.05f);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        GetComponent<Animator>().Play("Rentgen");
    }

    public void ShowRentgenPopUp()
    {
        // The bone is picked by the target's sibling index, while RepositionBones pairs bones with
        // list positions, so the two orders must agree.
        swallowed.swallowedInRentgen = transform.GetChild(0).GetChild(target.GetSiblingIndex()).GetChild(0).gameObject;
        swallowed.GetComponent<Image>().sprite = transform.GetChild(0).GetChild(target.GetSiblingIndex()).GetChild(0).GetComponent<Image>().sprite;
        bones.localScale = tempScale;
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(popUpRentgen);
        trashCanAnimator.Play("BinArrive");
    }

    public void BackToStartRentgen()
    {
        StartCoroutine(BackToStartRentgenCoroutine());
    }

    void RepositionBones()
    {
        for(int i = 0; i < targets.Count; i++)
        {
            // Child i of the bone layer follows targets[i] in position, scale and rotation.
            transform.GetChild(0).GetChild(i).position = targets[i].transform.position;
            transform.GetChild(0).GetChild(i).localScale = targets[i].transform.localScale;
            transform.GetChild(0).GetChild(i).rotation = targets[i].transform.rotation;
        }
    }

    protected override void BeginDragMethod()
    {
        offsetVector = transform.position - dragPoint.position;
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].GetComponent<Collider2D>().enabled)
            {
                targets[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    protected override void EndDragMethod()
    {
        for (int i =0; i < targets.Count; i++)
        {
            if (targets[i].GetComponent<Collider2D>().enabled)
            {
                targets[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    IEnumerator BackToStartRentgenCoroutine()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
        // Dragging is allowed only across the frame in which BackToStartPosition runs, then locked
        // again. The tool's image stays transparent.
        isDragable = true;
        yield return new WaitForEndOfFrame();
        BackToStartPosition();
        yield return new WaitForEndOfFrame();
        isDragable = false;
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void BinDepart()
    {
        trashCanAnimator.Play("BinDepart");
    }
}
