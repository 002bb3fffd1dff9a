/*
 * Spawns the prefab into the tank with a random position and a random extra speed. Outside scene
 * loading, and only once the tutorial has been shown, it increments GlobalVariables.fishIndexes at
 * this button's sibling index. FishDragScript lowers that same slot when the fish is trashed.
 */
using UnityEngine;

public class InstantiateFishScript : MonoBehaviour
{
    public GameObject prefab;
    Transform parent;
    GameObject clone;
    
    // Use this for initialization
    void Start ()
    {
        parent = GameObject.Find("Canvas/MainFishTank/InsideTank").transform;
	}

    public void InstantiateFishPrefab()
    {
        clone = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        clone.transform.SetParent(parent);
        clone.transform.localScale = Vector3.one;        
        clone.GetComponent<ObjectMovementScript>().InitializeMovement(Random.Range(0f, 0.5f), 15, 0, 0, true, true);

        if (!GlobalVariables.sceneLoading && GlobalVariables.decoTutorialShown)
        {
            GlobalVariables.fishIndexes[transform.GetSiblingIndex()]++;
            Debug.Log("Fish added " + GlobalVariables.fishIndexes[transform.GetSiblingIndex()]);
        }
    }
}
