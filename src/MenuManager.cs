using UnityEngine;

/// <summary>
/// Sits on the "Canvas" object: opens pop-ups and starts the move to another scene.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// The pop-up needs a Menu; its closing animation ends in Menu.ResetObject.
    /// </summary>
    public void ShowPopUpMenu(GameObject popUp)
    {
        popUp.SetActive(true);
        popUp.GetComponent<Menu>().IsOpen = true;
    }

    /// <summary>
    /// Goes through "LoadingScene", whose LoadingScene.Start then loads sceneName.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        GlobalVariables.sceneToLoad = sceneName;
        Application.LoadLevel("LoadingScene");
    }
}
