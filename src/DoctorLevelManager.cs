/*
 * Runs the doctor level scene. On Start it hides all patients, injuries and inner items, then
 * locks patient buttons and pop-up items from the GlobalVariables lock arrays unless unlockAll is
 * set, and shows the mermaid. PatientSetUp starts the tutorial, activates one patient with its own
 * slice of injuries and inner items, and stores that patient's Animator. Other scripts reach the
 * manager through the static Instance set in Awake, which runs before Start. CheckIfAllItemsUsed
 * compares a counter against a required count to decide completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoctorLevelManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake; if more than one manager wakes, the last one overwrites it.
    /// </summary>
    public static DoctorLevelManager Instance;

    /// <summary>
    /// Replaced by PatientSetUp with the Animator on the chosen patient's first child.
    /// </summary>
    public Animator characterAnimator;

    public static bool allItemsDone = false;

    public int itemsUsedCounter;

    public int itemsRequired;

    public GameObject successParticleHolder;

    public GameObject charSelectButton;

    public GameObject[] outerItems;

    public MenuManager menuManager;

    public Transform innerItemsHolder;

    public Transform injuriesHolder;

    public Transform charSelectHolder;

    public Transform hammersHolder;

    public Transform thermometersHolder;

    public Transform plastersHolder;

    public Transform patientHolder;

    public GameObject doneButton;

    public MermaidHolder mermaidHolder;

    void Awake()
    {
        Instance = this;
    }

	void Start () 
    {
        DeactivateAll();
        LockItems();
        mermaidHolder.ShowMermaid(1f);
    }

    public void PlayClockAnimation()
    {
        Debug.Log("Sat otkucava...");
    }

    /// <summary>
    /// Exact equality: a counter that goes past itemsRequired no longer reports done.
    /// </summary>
    public bool CheckIfAllItemsUsed()
    {
        if (itemsUsedCounter == itemsRequired)
            return true;
        return false;
    }
    
    public void DeactivateInnerItemsDragging()
    {
        // Only direct children are visited, and those without an ItemDragScript are skipped.
        foreach (Transform t in innerItemsHolder)
        {
            if (t.GetComponent<ItemDragScript>() != null)
                t.GetComponent<ItemDragScript>().enabled = false;
        }
    }

    public void ActivateInnerItemsDragging()
    {
        foreach (Transform t in innerItemsHolder)
        {
            if (t.GetComponent<ItemDragScript>() != null)
                t.GetComponent<ItemDragScript>().enabled = true;
        }
    }

    public void DeactivateAll()
    {
        foreach (Transform t in innerItemsHolder)
        {
            // Children whose name contains "DoneMark" stay active, so completion marks survive
            // this reset.
            if (!t.name.Contains("DoneMark"))
                t.gameObject.SetActive(false);
        }

        foreach (Transform t in injuriesHolder)
            t.gameObject.SetActive(false);

        foreach (Transform t in patientHolder)
            t.gameObject.SetActive(false);
    }

    void LockItems()
    {
        // With unlockAll set nothing is locked and the buttons keep their scene state.
        if (!GlobalVariables.unlockAll)
        {
            //prvo zakljucaj odgovarajuce karaktere
            for (int i = 0; i < charSelectHolder.childCount; i++)
            {
                // Button i reads LOCK_doctorPatients[i], so the array needs at least as many
                // entries as there are buttons; a nonzero value locks the button and is passed to
                // LockItem.
                if (GlobalVariables.LOCK_doctorPatients[i] != 0)
                {
                    // The button's second child serves as the lock overlay and carries the
                    // LockScript.
                    charSelectHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    charSelectHolder.GetChild(i).GetChild(1).GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_doctorPatients[i]);
                }
            }

            //zakljucaj i pop up delove
            for (int i = 1; i < hammersHolder.childCount; i++)
            {
                // Child 0 is never locked; child i reads entry i-1, e.g. hammersHolder child 2
                // uses LOCK_doctorPopUp0[1]. The thermometer and plaster loops use the same
                // mapping.
                if (GlobalVariables.LOCK_doctorPopUp0[i - 1] != 0)
                {
                    hammersHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    hammersHolder.GetChild(i).GetChild(1).GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_doctorPopUp0[i - 1]);
                }
            }

            for (int i = 1; i < thermometersHolder.childCount; i++)
            {
                if (GlobalVariables.LOCK_doctorPopUp1[i - 1] != 0)
                {
                    thermometersHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    thermometersHolder.GetChild(i).GetChild(1).GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_doctorPopUp1[i - 1]);
                }
            }

            for (int i = 1; i < plastersHolder.childCount; i++)
            {
                if (GlobalVariables.LOCK_doctorPopUp2[i - 1] != 0)
                {
                    plastersHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    plastersHolder.GetChild(i).GetChild(1).GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_doctorPopUp2[i - 1]);
                }
            }
        }
    }

    /// <summary>
    /// Clears each overlay and makes each patient button interactable whatever GlobalVariables
    /// holds; the lock arrays themselves stay unchanged.
    /// </summary>
    public void UnlockAllItems()
    {
        //Prvo otkljucaj odgovarajuce karaktere
        for (int i = 0; i < charSelectHolder.childCount; i++)
        {
            charSelectHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            charSelectHolder.GetChild(i).GetComponent<Button>().interactable = true;
        }
        UnlockPopUpItems();
    }

    void UnlockPopUpItems()
    {
        //otkljucaj i pop up delove
        for (int i = 1; i < hammersHolder.childCount; i++)
        {
            // Child 0 is skipped here too, matching LockItems.
            hammersHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            hammersHolder.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 1; i < thermometersHolder.childCount; i++)
        {
            thermometersHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            thermometersHolder.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 1; i < plastersHolder.childCount; i++)
        {
            plastersHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            plastersHolder.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// index is 1-based: patient n activates patientHolder child n-1.
    /// </summary>
    public void PatientSetUp(int index)
    {
        //Patient set up
        GameObject.Find("Canvas/DoctorTutorial").GetComponent<DoctorTutorial>().StartTutorial();
        // The tutorial is started before the switch, so an unknown index still starts it; the
        // lookup needs an object at Canvas/DoctorTutorial.
        switch (index)
        {
            case 1:
                patientHolder.GetChild(0).gameObject.SetActive(true);
                characterAnimator = patientHolder.GetChild(0).GetChild(0).GetComponent<Animator>();
                // Inner items come in blocks of three: patient n uses children 3(n-1) to 3(n-1)+2.
                for (int i = 0; i < 3; i++)
                {
                    injuriesHolder.GetChild(i).gameObject.SetActive(true);
                    innerItemsHolder.GetChild(i).gameObject.SetActive(true);
                }
                break;
            case 2:
                patientHolder.GetChild(1).gameObject.SetActive(true);
                characterAnimator = patientHolder.GetChild(1).GetChild(0).GetComponent<Animator>();
                for (int i = 3; i < 6; i++)
                {
                    injuriesHolder.GetChild(i).gameObject.SetActive(true);
                    innerItemsHolder.GetChild(i).gameObject.SetActive(true);
                }
                break;
            case 3:
                patientHolder.GetChild(2).gameObject.SetActive(true);
                characterAnimator = patientHolder.GetChild(2).GetChild(0).GetComponent<Animator>();
                for (int i = 6; i < 9; i++)
                {
                    innerItemsHolder.GetChild(i).gameObject.SetActive(true);
                }
                // This patient has only two injuries, so for later patients the injury index is
                // one lower than the inner-item index.
                injuriesHolder.GetChild(6).gameObject.SetActive(true);
                injuriesHolder.GetChild(7).gameObject.SetActive(true);
                break;
            case 4:
                patientHolder.GetChild(3).gameObject.SetActive(true);
                characterAnimator = patientHolder.GetChild(3).GetChild(0).GetComponent<Animator>();
                for (int i = 9; i < 12; i++)
                {
                    // Example: i = 9 activates injury 8 and inner item 9, so patient 4 uses
                    // injuries 8–10 and patient 5 uses 11–13.
                    injuriesHolder.GetChild(i-1).gameObject.SetActive(true);
                    innerItemsHolder.GetChild(i).gameObject.SetActive(true);
                }
                break;
            case 5:
                patientHolder.GetChild(4).gameObject.SetActive(true);
                characterAnimator = patientHolder.GetChild(4).GetChild(0).GetComponent<Animator>();
                for (int i = 12; i < 15; i++)
                {
                    injuriesHolder.GetChild(i-1).gameObject.SetActive(true);
                    innerItemsHolder.GetChild(i).gameObject.SetActive(true);
                }
                break;
            default:
                // Nothing is activated and characterAnimator keeps its previous value.
                Debug.Log("Patient with index: " + index + " does not exist!");
                break;
        }
    }
}
