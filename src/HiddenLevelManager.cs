/*
 * Runs a hidden-object round. Start restores the saved hint count, picks one of three level
 * layouts at random and places the hidden objects from that level's data. ChooseItems then picks
 * distinct targets, adds a thumbnail for each to the top list and deactivates surplus objects.
 * Update turns a tap or click into a 2D raycast: hits on objects go through CheckClickedItem,
 * while misses show an X and are timestamped in taps, and five misses within three seconds pause
 * play and open a continue pop-up. Finding the last target locks the home, shop and hint buttons,
 * pauses, and shows the win screen a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class HiddenLevelManager : MonoBehaviour {

    //HELPER VARIABLES
	List<float> taps = new List<float>();


    //INSPECTOR VARIABLES

    public GameObject doneButton;
    public MermaidHolder mermaidHolder;

    

    [Header("Hint")]
    public Animator arrows;
    /// <summary>
    /// Replaced in Start by the saved "Hints" value when that key exists. It also indexes
    /// hintsLeftSprites, so that array needs an entry for every count from 0 up to this value.
    /// </summary>
    public int hints;
    public Image hintsLeft;
    public Sprite[] hintsLeftSprites;

	[Header("Level Setup")]
    public Image bg;
    /// <summary>
    /// Must not exceed the number of hidden objects, or the distinct-pick loop in ChooseItems never
    /// finds a new index.
    /// </summary>
    public int itemsToFind;
    /// <summary>
    /// ChooseItems deactivates childCount minus this many non-target objects.
    /// </summary>
    public int itemsDisplayed;
    public Transform itemsToFindHolder;
    public GameObject itemsToFindPrefab;
    public Transform hiddenObjectsHolder;
    public AdvancedLevelData[] levels;

    [Header("Win Screen Holders")]
    public GameObject winScreen;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public Text winText;

	[Header("Spam Protection PopUp")]
	public Transform missX;
	public GameObject popUpContinue;	

    [Header("Buttons To Block")]
    public Button homeButton;
    public Button shopButton;
    public Button hintButton;

    //LOGIC VARIABLES
    int temp;
    GameObject clone;
    float currentTime;
    List<int> chosenItems;
    bool hintShown;
    RaycastHit2D hit;

    void Awake()
    {
        chosenItems = new List<int>();
    }

    void Start()
    {
        if (PlayerPrefs.HasKey("Hints"))
        {
            hints = PlayerPrefs.GetInt("Hints");
        }

        mermaidHolder.ShowMermaid(1.0f);

        // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2. levels and
        // the bg children must cover all three.
        GlobalVariables.levelIndex = UnityEngine.Random.Range(0, 3);

        homeButton.interactable = true;
        hintButton.interactable = true;
        shopButton.interactable = true;
        hintsLeft.sprite = hintsLeftSprites[hints];
        GlobalVariables.paused = false;

        currentTime = 0.0f;

        LoadLevelData(GlobalVariables.levelIndex);
        ChooseItems();
        hintShown = false;

        // The background child at the level index is switched on, in addition to bg.sprite being
        // set from the level data.
        bg.transform.GetChild(GlobalVariables.levelIndex).gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        GlobalVariables.paused = false; 
    }

    void Update()
    {
        if(!GlobalVariables.paused)
        {
            if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0))
            {

                //Detecting click on the item which has to be found
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                // A raycast with a zero direction only returns a collider that overlaps the tapped
                // world point.
                if (hit.collider != null)
                {
                    Debug.Log("Hit: " + hit.collider.name);
					// The index passed on is the sibling index of the collider's grandparent. This
					// matches the holder/item/child/ItemImage layout that LoadLevelData and
					// InstantiateItemToFind also rely on.
					if (hit.collider.gameObject.name == "ItemImage")
					{
                        //If the item that is pressed is on the list end miss is not triggered, otherwise miss is triggered
                        if (!CheckClickedItem(hit.collider.transform.parent.parent.GetSiblingIndex()))
                        {
                            MissAnimation(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                            taps.Add(Time.timeSinceLevelLoad);
                        }
					}
                    else if (hit.collider.gameObject.name == "ItemsToFind")
					{
						Debug.Log ("Scroll vertical normalized: " + itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition);
						// Taps on the target list blink the arrows for where it can still scroll:
						// above 0.8 only the bottom arrow, below 0.2 only the top one, otherwise
						// both. Each branch returns, so list taps never count as misses.
						if (itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition > 0.8f) {
							arrows.Play ("BotBlinking", 0, 0f);
							Debug.Log ("State 0");
							return;
						}
						else if(itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition < 0.2f) {
							arrows.Play ("TopBlinking", 0, 0f);
							Debug.Log ("State 2");
							return;
						}
						arrows.Play ("BothBlinking", 0, 0f);
						Debug.Log ("State 1");
						return;
					}
                    else
                    {
                        // Any other collider returns without recording a miss or reaching the spam
                        // check.
                        return;
                    }
                }
                else
                {
					MissAnimation(Camera.main.ScreenToWorldPoint(Input.mousePosition));
					taps.Add (Time.timeSinceLevelLoad);
                }

				// Checked after every object tap and every empty-space tap. Entries older than
				// three seconds are pruned each frame, so five remaining means five misses within
				// that window. Clearing the list restarts the count.
				if (taps.Count >= 5)
				{
					taps.Clear();
					GlobalVariables.paused = true;
					GameObject.Find ("Canvas").GetComponent<MenuManager> ().StopAllCoroutines ();
					GameObject.Find ("Canvas").GetComponent<MenuManager> ().ShowPopUpMenu (popUpContinue);
				}

            }		
        }

		// Runs even while paused.
		for(int i=taps.Count-1; i>=0; i--)
		{
			// Iterating backward keeps RemoveAt from skipping entries. Example: with taps at 1.0
			// and 2.5 and a time of 4.2, the cutoff is 1.2, so 1.0 is removed and 2.5 kept.
			if (taps [i] <= Time.timeSinceLevelLoad - 3f) {
				taps.RemoveAt (i);
			}
		}		
    }

    //LOGIC METHODS

    void LoadLevelData(int levelIndex)
    {

        bg.sprite = levels[levelIndex].bgSprite;


        // Item i takes items[i], so the level's item list needs at least as many entries as the
        // holder has children.
        for (int i=0; i< hiddenObjectsHolder.childCount; i++)
        {

            hiddenObjectsHolder.GetChild(i).localPosition = levels[levelIndex].items[i].itemPosition;
            hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).localScale = levels[levelIndex].items[i].scale;
            hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).localRotation = levels[levelIndex].items[i].rotation;
            hiddenObjectsHolder.GetChild(i).GetChild(0).GetChild(0).GetComponent<Canvas>().sortingOrder = levels[levelIndex].items[i].orderInLayer;



        }


    }

    void ChooseItems()
    {
        chosenItems.Clear();
        // The list grows by 50 before and 50 after the thumbnails, plus 95 per thumbnail. Example:
        // 5 targets add 50 + 5×95 + 50 = 575 to its height.
        itemsToFindHolder.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 50);

        temp = UnityEngine.Random.Range(0, hiddenObjectsHolder.childCount);

        //Instantiating item to find in Top UI holder
        chosenItems.Add(temp);
        InstantiateItemToFind(temp);

        //Picking items

        for (int i = 0; i < itemsToFind - 1; i++)
        {
            // temp still holds the previous pick, so this loop always rerolls at least once until
            // an unused index comes up.
            while (chosenItems.Contains(temp))
            {
                temp = UnityEngine.Random.Range(0, hiddenObjectsHolder.childCount);
            }
            chosenItems.Add(temp);
            InstantiateItemToFind(temp);
        }

        itemsToFindHolder.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 50);

        //Scroll holder to the one to find top - overflow option
        itemsToFindHolder.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        // Hides childCount − itemsDisplayed objects, never a target or one already hidden.
        // Example: 20 objects, 5 targets and 12 displayed hide 8, leaving the 5 targets and 7
        // others visible.
        for (int i = 0; i < (hiddenObjectsHolder.childCount - itemsDisplayed); i++)
        {
            temp = UnityEngine.Random.Range(0, hiddenObjectsHolder.childCount);

            while (chosenItems.Contains(temp) || !hiddenObjectsHolder.GetChild(temp).gameObject.activeSelf)
            {
                temp = UnityEngine.Random.Range(0, hiddenObjectsHolder.childCount);
            }

            hiddenObjectsHolder.GetChild(temp).gameObject.SetActive(false);
        }
    }

    void InstantiateItemToFind(int index)
    {
        //Increasing the top holder size
        itemsToFindHolder.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 95);

        //Instantiating by sprite
        clone = Instantiate(itemsToFindPrefab, Vector3.zero, Quaternion.identity);
        // Naming the clone after the item index lets CheckClickedItem find this thumbnail with
        // FindChild when the item is found.
        clone.name = index.ToString();
        clone.transform.SetParent(itemsToFindHolder);
        clone.transform.SetAsLastSibling();
        clone.transform.localScale = Vector3.one;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.GetChild(0).GetComponent<Image>().sprite = hiddenObjectsHolder.GetChild(index).GetChild(0).GetChild(0).GetComponent<Image>().sprite;
    }

    void StartGame()
    {
    }

    public bool CheckClickedItem(int itemIndex)
    {
        Debug.Log("Proveravamo item sa indeksom: " + itemIndex);

        if (chosenItems.Contains(itemIndex))
        {

            Debug.Log("Hit!!!");
            SoundManager.Instance.Play_ObjectHit();

            // Only a hit on the hinted item (always chosenItems[0]) clears hintShown. A hit on any
            // other target leaves the hint active and Hint blocked.
            if (hintShown && itemIndex == chosenItems[0])
            {
                hintShown = false;
            }

            chosenItems.Remove(itemIndex);
            hiddenObjectsHolder.GetChild(itemIndex).GetChild(0).GetComponent<Animator>().Play("Hit");
            // Child 1 of the thumbnail is switched on to mark that target as found.
            itemsToFindHolder.FindChild(itemIndex.ToString()).GetChild(1).gameObject.SetActive(true);

            if (chosenItems.Count == 0)
            {
                homeButton.interactable = false;
                hintButton.interactable = false;
                shopButton.interactable = false;

                Debug.Log("Game Over!!! Win!!!");
                StopAllCoroutines();
                GlobalVariables.paused = true;

                // Invoke by name shows the win screen one second after the last "Hit" animation
                // starts. StopAllCoroutines only stops coroutines on this component.
                Invoke("ShowWinScreen", 1f);
            }
            return true;
        }

        return false;

    }

    void ShowWinScreen()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(winScreen);
    }
    
    /// <summary>
    /// ////////////////// BUTTONS /////////////////////////
    /// </summary>
    /// 

    public void Hint()
    {
        // No hint while one is active or after every target is found. When hints is 0 nothing
        // happens, and the hint always points at the first remaining target.
        if(hintShown == true || chosenItems.Count == 0)
        {
            return;
        }

        if (hints > 0)
        {
            hintShown = true;
            hiddenObjectsHolder.GetChild(chosenItems[0]).GetChild(0).GetComponent<Animator>().Play("Hint");
            hints -= 1;
            hintsLeft.sprite = hintsLeftSprites[hints];

            if (hints == 0)
            {
                // The counter's sibling at index 1 is shown only once hints reach zero.
                hintsLeft.transform.parent.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                hintsLeft.transform.parent.GetChild(1).gameObject.SetActive(false);
            }

            SoundManager.Instance.Play_HintSound();

            //SAVE HINTS
            PlayerPrefs.SetInt("Hints", hints);
            // Saved at once, so spent hints stay spent after leaving the scene.
            PlayerPrefs.Save();
        }
        else
        {
            //NO HINTS LEFT
        }
    }

	void MissAnimation(Vector2 position)
    {
	    // Toggling the X off, moving it, then on again re-enables it at the new point even if it
	    // is still showing, so its components receive OnEnable on every miss.
	    missX.gameObject.SetActive(false);
		missX.position = position;
		missX.gameObject.SetActive(true);

        SoundManager.Instance.Play_MissSound();

	}

}
