using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A doctor item that treats each of its injuries by being held over it for holdTime seconds. An
/// item with itemNeedsToBeDoneBeforeThisOne waits until itemThatNeedToBeDone is finished.
/// </summary>
public class HoldItemOverItem : MonoBehaviour
{
    public Animator anim;
    public List<GameObject> injuries = new List<GameObject>();
    public float holdTime = 2;

    public bool itemNeedsToBeDoneBeforeThisOne;
    public GameObject itemThatNeedToBeDone;

    private GameObject currentInjury;
    private float timer;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (enabled && injuries.Contains(other.gameObject) && other.gameObject.activeSelf)
        {
            currentInjury = other.gameObject;
            timer = 0;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == currentInjury)
        {
            StopTreating();
        }
    }

    void Update()
    {
        if (currentInjury == null || !GetComponent<ItemDragScript>().isHoldingItem)
            return;
        if (itemNeedsToBeDoneBeforeThisOne && !itemThatNeedToBeDone.GetComponent<HoldItemOverItem>().CheckIfAllItemsAreFinished())
            return;

        anim.SetBool("IsHolding", true);
        timer += Time.deltaTime;
        if (timer >= holdTime)
        {
            currentInjury.SetActive(false);
            StopTreating();
            if (CheckIfAllItemsAreFinished())
            {
                DoctorLevelManager.Instance.itemsUsedCounter++;
                if (DoctorLevelManager.Instance.CheckIfAllItemsUsed())
                {
                    DoctorLevelManager.Instance.doneButton.SetActive(true);
                    DoctorLevelManager.Instance.successParticleHolder.SetActive(true);
                }
            }
        }
    }

    void StopTreating()
    {
        currentInjury = null;
        timer = 0;
        anim.SetBool("IsHolding", false);
    }

    /// <summary>
    /// A treated injury is hidden, so the item is finished once none of its injuries shows.
    /// </summary>
    public bool CheckIfAllItemsAreFinished()
    {
        foreach (GameObject injury in injuries)
        {
            if (injury.activeSelf)
                return false;
        }
        return true;
    }
}
