/*
 * Builds and edits an aquarium of fish and decorations whose state lives in GlobalVariables:
 * fishIndexes holds a fish count per prefab, and decoIndexes holds the chosen sprite index per
 * placeholder, or -1 for none. On start, a coroutine marks locked buttons, then replays the saved
 * decorations and fish through SetDeco and InstantiateFishPrefab while
 * GlobalVariables.sceneLoading is true. That flag keeps the replay from counting again, playing
 * sounds or emitting particles. Later button presses call the same methods with the flag false, so
 * they update the saved state. ClearTank wipes both the scene and the saved arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DecorationManager : MonoBehaviour
{
    public MermaidHolder mermaidHolder;
    public Transform fishButtonsHolder;
    public Transform decosButtonsHolder;
    public Transform sparkle;

    [Header("Instantiate Fish")]
    public GameObject[] fishPrefabs;
    public Transform fishParent;
    private GameObject clone;
    
    [Header("Set Decoration")]
    public Sprite emptySprite;
    public Sprite[] decoSprites;
    public Transform[] decoPlaceHolders;
    private int tempIndex;
    /// <summary>
    /// Decoration sprites are grouped four per placeholder, so sprite index 9 lands on placeholder
    /// 9 / 4 = 2.
    /// </summary>
    private int itemsPerPlaceHolder = 4;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("LoadScene");
        mermaidHolder.ShowMermaid(1);

    }
    IEnumerator LoadScene()
    {
        // Stays true until the whole replay below finishes, so every SetDeco and
        // InstantiateFishPrefab call made here skips its saving branch.
        GlobalVariables.sceneLoading = true;
        yield return new WaitForSeconds(0.1f);
        if (!GlobalVariables.unlockAll)
        {
            for (int i = 0; i < fishButtonsHolder.childCount; i++)
            {
                // A non-zero lock value shows the button's second child, its lock overlay, and
                // hands that value to LockItem. Button order must match the lock array order.
                if (GlobalVariables.LOCK_decorationFishes[i] != 0)
                {
                    fishButtonsHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    fishButtonsHolder.GetChild(i).GetChild(1).GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_decorationFishes[i]);
                }
            }
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < decosButtonsHolder.childCount; i++)
            {
                if (GlobalVariables.LOCK_decorationDecos[i] != 0)
                {
                    decosButtonsHolder.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    decosButtonsHolder.GetChild(i).GetChild(1).GetComponent<LockScript>().LockItem(GlobalVariables.LOCK_decorationDecos[i]);
                }
            }
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < GlobalVariables.decoIndexes.Length; i++)
        {
            if(GlobalVariables.decoIndexes[i] >= 0)
            {
                // Only placeholders holding a saved sprite index are replayed; -1 leaves the
                // placeholder as it is.
                SetDeco(GlobalVariables.decoIndexes[i]);
            }
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < GlobalVariables.fishIndexes.Length; i++)
        {
            if(GlobalVariables.fishIndexes[i] > 0)
            {
                // Recreates as many copies of prefab i as were saved. For example, fishIndexes[3]
                // = 2 spawns two of fishPrefabs[3].
                for (int j = 0; j < GlobalVariables.fishIndexes[i]; j++)
                {
                    InstantiateFishPrefab(i);
                }
                yield return new WaitForEndOfFrame();
            }
        }

        GlobalVariables.sceneLoading = false;
    }

    public void UnlockAllItems()
    {
        for(int i = 0; i < fishButtonsHolder.childCount; i++)
        {
            fishButtonsHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            fishButtonsHolder.GetChild(i).GetComponent<Button>().interactable = true;
        }

        for (int i = 0; i < decosButtonsHolder.childCount; i++)
        {
            decosButtonsHolder.GetChild(i).GetChild(1).gameObject.SetActive(false);
            decosButtonsHolder.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    public void InstantiateFishPrefab(int prefabIndex)
    {
        // The count includes every child of fishParent, including the first two that ClearTank
        // never destroys, so the limit is reached before 32 fish exist.
        if(fishParent.childCount >= 32)
        {
            Debug.Log("Preterao si buraz...");
            fishParent.GetComponent<Animator>().Play("AquariumFull", 0 , 0);
            return;
        }

        clone = Instantiate(fishPrefabs[prefabIndex], Vector3.zero, Quaternion.identity) as GameObject;
        clone.transform.SetParent(fishParent);
        clone.transform.localScale = Vector3.one;
        clone.GetComponent<ObjectMovementScript>().InitializeMovement(Random.Range(0f, 0.5f), 15, 0, 0, true, true);

        // Only fish added by the user after the decoration tutorial has been shown raise the saved
        // count and play a splash.
        if(!GlobalVariables.sceneLoading && GlobalVariables.decoTutorialShown) {
            GlobalVariables.fishIndexes[prefabIndex]++;
            SoundManager.Instance.Play_Splash();
            Debug.Log("Fish added " + GlobalVariables.fishIndexes[prefabIndex]);
        }
    }

    public void SetDeco(int spriteIndex)
    {
        
        tempIndex = spriteIndex / itemsPerPlaceHolder;
        // Picking the sprite already on the placeholder toggles it off in the else branch. A
        // different sprite replaces it and moves the third-child selection mark from the old
        // button to the new one.
        if (decoPlaceHolders[tempIndex].GetComponent<Image>().sprite != decoSprites[spriteIndex])
        {
            decoPlaceHolders[tempIndex].GetComponent<Image>().sprite = decoSprites[spriteIndex];
            if (GlobalVariables.decoIndexes[tempIndex] >= 0)
            {
                decosButtonsHolder.GetChild(GlobalVariables.decoIndexes[tempIndex]).GetChild(2).gameObject.SetActive(false);
            }
            decosButtonsHolder.GetChild(spriteIndex).GetChild(2).gameObject.SetActive(true);

            if (!GlobalVariables.sceneLoading)
            {
                if (tempIndex == 0)
                {
                    // Placeholder 0 gets a larger burst of 700 particles per system; the other
                    // placeholders get 100.
                    decoPlaceHolders[tempIndex].transform.GetChild(0).GetComponent<ParticleSystem>().Emit(700);
                    decoPlaceHolders[tempIndex].transform.GetChild(1).GetComponent<ParticleSystem>().Emit(700);
                }
                else
                {
                    decoPlaceHolders[tempIndex].transform.GetChild(0).GetComponent<ParticleSystem>().Emit(100);
                    decoPlaceHolders[tempIndex].transform.GetChild(1).GetComponent<ParticleSystem>().Emit(100);
                }

                GlobalVariables.decoIndexes[tempIndex] = spriteIndex;
                SoundManager.Instance.Play_inAppBought();
                Debug.Log("DecoIndex pos: " + tempIndex + " value: " + spriteIndex);
            }
        }
        else
        {
            decoPlaceHolders[tempIndex].GetComponent<Image>().sprite = emptySprite;
            decosButtonsHolder.GetChild(spriteIndex).GetChild(2).gameObject.SetActive(false);
            // Unlike the replace branch, this branch saves -1 even while the scene is loading.
            GlobalVariables.decoIndexes[tempIndex] = -1;
        }
    }

    public void ClearTank()
    {
        // Starts at 2 so the first two children, which are not fish, survive. Destroy takes effect
        // at frame end, so childCount does not shrink inside this loop.
        for (int i = 2; i < fishParent.childCount; i++)
        {
            Destroy(fishParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < GlobalVariables.fishIndexes.Length; i++)
        {
            GlobalVariables.fishIndexes[i] = 0;
        }
        // The first child of fishParent holds one image per decoration placeholder, and its child
        // count sets how many decoIndexes entries are reset to -1.
        for (int i = 0; i < fishParent.GetChild(0).childCount; i++)
        {
            fishParent.GetChild(0).GetChild(i).GetComponent<Image>().sprite = emptySprite;
            GlobalVariables.decoIndexes[i] = -1;
        }
        for (int i = 0; i < decosButtonsHolder.childCount; i++)
        {
            decosButtonsHolder.GetChild(i).GetChild(2).gameObject.SetActive(false);
        }
    }

    public void ShowSparkle(Vector3 pos)
    {
        sparkle.localPosition = pos;
        sparkle.GetComponent<ParticleSystem>().Emit(100);
    }
}
