/*
 * Shows an item's lock state and reacts to taps on it. LockItem stores the lock type and then
 * either hides this object (type 0), or shows child 1 or child 2 and disables the parent's button
 * (types 1 and 2). CheckForRequirement later reads the stored type, and only type 2 opens the shop
 * pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockScript : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until LockItem is called.
    /// </summary>
    int identifier;

    MenuManager canvas;

    GameObject popUpShop;

    public static int currentItemIndex;
    public static int fishOrDeco;

    // Use this for initialization
    void Start ()
    {
        canvas = GameObject.Find("Canvas").GetComponent<MenuManager>();

        popUpShop = GameObject.Find("Canvas/PopUps/PopUpShop");
    }

    public void CheckForRequirement()
    {
        switch (identifier)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                canvas.ShowPopUpMenu(popUpShop);
                break;
            default:
                Debug.Log("Wrong identifier string");
                break;
        }
    }

    /// <summary>
    /// A value outside 0 to 2 is logged, but it is still stored, so CheckForRequirement then falls
    /// into its default branch.
    /// </summary>
    public void LockItem(int lockType)
    {
        identifier = lockType;

        switch (identifier)
        {
            case 0:
                gameObject.SetActive(false);
                break;
            case 1:
                transform.GetChild(1).gameObject.SetActive(true);
                transform.parent.GetComponent<Button>().interactable = false;
                break;
            case 2:
                transform.GetChild(2).gameObject.SetActive(true);
                transform.parent.GetComponent<Button>().interactable = false;
                break;
            default:
                Debug.Log("Item can't be locked with current identifier: " + lockType);
                break;
        }
    }
}
