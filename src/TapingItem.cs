using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plaster-type doctor item: touching one of its injuries while held puts a plaster on it at once.
/// Each injury's child 0 is its plaster graphic.
/// </summary>
public class TapingItem : MonoBehaviour
{
    public List<GameObject> injuries = new List<GameObject>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!enabled || !injuries.Contains(other.gameObject) || !GetComponent<ItemDragScript>().isHoldingItem)
            return;
        if (other.transform.GetChild(0).gameObject.activeSelf)
            return;

        other.transform.GetChild(0).gameObject.SetActive(true);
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

    public bool CheckIfAllItemsAreFinished()
    {
        foreach (GameObject injury in injuries)
        {
            if (!injury.transform.GetChild(0).gameObject.activeSelf)
                return false;
        }
        return true;
    }
}
