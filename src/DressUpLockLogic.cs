/*
 * Sets the lock overlay on each dress-up item button in six category holders. On Start, unless the
 * global unlock-all flag is set, each child's "LockBG" object is activated and its LockScript
 * receives the entry of a per-category global lock array at the child's index. UnlockAllItems
 * hides every LockBG and makes every item Button interactable, whatever that flag holds. Each
 * child of a holder needs a "LockBG" child and a Button component.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressUpLockLogic : MonoBehaviour
{
    public Transform itemsHolderTiara;
    public Transform itemsHolderHair;
    public Transform itemsHolderEarrings;
    public Transform itemsHolderNecklace;
    public Transform itemsHolderSwimsuit;
    public Transform itemsHolderTail;
    GameObject objectToUnlock;

    // Use this for initialization
    void Start()
    {
        // When unlockAll is true nothing here runs, so the overlays keep whatever active state the
        // scene was built with.
        if (GlobalVariables.unlockAll == false)
        {
            // Child i is paired with LOCK_dressUpTiaras[i], so the lock array needs at least as
            // many entries as the holder has children. The same index pairing holds in each
            // category loop below.
            for (int i = 0; i < itemsHolderTiara.childCount; i++)
            {
                //check if object is locked or unlocked
                itemsHolderTiara.GetChild(i).Find("LockBG").gameObject.SetActive(true);
                // The overlay is switched on before LockItem receives the stored value, so whether
                // it looks locked in the end is up to LockItem.
                itemsHolderTiara.GetChild(i).Find("LockBG").GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_dressUpTiaras[i]);
            }

            for (int i = 0; i < itemsHolderHair.childCount; i++)
            {
                //check if object is locked or unlocked
                itemsHolderHair.GetChild(i).Find("LockBG").gameObject.SetActive(true);
                itemsHolderHair.GetChild(i).Find("LockBG").GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_dressUpHairs[i]);
            }

            for (int i = 0; i < itemsHolderEarrings.childCount; i++)
            {
                //check if object is locked or unlocked
                itemsHolderEarrings.GetChild(i).Find("LockBG").gameObject.SetActive(true);
                itemsHolderEarrings.GetChild(i).Find("LockBG").GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_dressUpEarrings[i]);
            }

            for (int i = 0; i < itemsHolderNecklace.childCount; i++)
            {
                //check if object is locked or unlocked
                itemsHolderNecklace.GetChild(i).Find("LockBG").gameObject.SetActive(true);
                itemsHolderNecklace.GetChild(i).Find("LockBG").GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_dressUpNecklaces[i]);
            }

            for (int i = 0; i < itemsHolderSwimsuit.childCount; i++)
            {
                //check if object is locked or unlocked
                itemsHolderSwimsuit.GetChild(i).Find("LockBG").gameObject.SetActive(true);
                itemsHolderSwimsuit.GetChild(i).Find("LockBG").GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_dressUpSwimsuits[i]);
            }

            for (int i = 0; i < itemsHolderTail.childCount; i++)
            {
                //check if object is locked or unlocked
                itemsHolderTail.GetChild(i).Find("LockBG").gameObject.SetActive(true);
                itemsHolderTail.GetChild(i).Find("LockBG").GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_dressUpTails[i]);
            }

        }
    }

    /// <summary>
    /// Unlike Start, this does not check unlockAll and writes no global lock array, so it only
    /// changes the buttons currently under these holders.
    /// </summary>
    public void UnlockAllItems()
    {
        for (int i = 0; i < itemsHolderTiara.childCount; i++)
        {
            itemsHolderTiara.GetChild(i).Find("LockBG").gameObject.SetActive(false);
            // Setting interactable here lets the item be pressed even if the button had been
            // disabled before.
            itemsHolderTiara.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < itemsHolderHair.childCount; i++)
        {
            itemsHolderHair.GetChild(i).Find("LockBG").gameObject.SetActive(false);
            itemsHolderHair.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < itemsHolderEarrings.childCount; i++)
        {
            itemsHolderEarrings.GetChild(i).Find("LockBG").gameObject.SetActive(false);
            itemsHolderEarrings.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < itemsHolderNecklace.childCount; i++)
        {
            itemsHolderNecklace.GetChild(i).Find("LockBG").gameObject.SetActive(false);
            itemsHolderNecklace.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < itemsHolderSwimsuit.childCount; i++)
        {
            itemsHolderSwimsuit.GetChild(i).Find("LockBG").gameObject.SetActive(false);
            itemsHolderSwimsuit.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < itemsHolderTail.childCount; i++)
        {
            itemsHolderTail.GetChild(i).Find("LockBG").gameObject.SetActive(false);
            itemsHolderTail.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }
}
