using UnityEngine;

//PROJECT : MERWINIA
//PURPOSE: TO LOAD SCENES
//ATTACHES TO : LOADING PANEL

public class LoadingScene : MonoBehaviour
{
    //STANDARD UNITY METHODS
    void Start()
    {
        // Loading starts at once in Start, using the name stored in GlobalVariables.sceneToLoad.
        LoadScene();
    }

    //CUSTOM METHODS

    private void LoadScene()
    {
        Debug.Log("LoadingScene...");
        //load scene here
        Application.LoadLevel(GlobalVariables.sceneToLoad);
    }
}
