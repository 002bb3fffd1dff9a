using UnityEngine;
using System;
using UnityEngine.UI;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute (Type type) {}
}

/// <summary>
/// Scene asset-independent script for calling other methods from animation events.
/// 
/// Assignation:
/// 
/// 1. Assign this script to this animation parent.
/// 2. Choose in animation clip frame (AnimEvent) on gameobject which function from script to call
/// 3. Pass parameter to the function as string, float or object.
/// </summary>
public class AnimEvents : MonoBehaviour {

    public Text thermometerText;
    private Transform cleaningItem;

    public double thermometerValue = 35.5;

    // Use this for initialization
    void Start()
    {
        // Cached parent; OrderInLayer relies on it, so that event must not fire before Start has
        // run.
        cleaningItem = transform.parent;
    }

    // Loads the loading scene
    public void LoadScene()
    {
        Application.LoadLevel("LoadingScene");
    }

    public void PlayButtonClickSound(bool playButtonSound)
    {
        
        if (playButtonSound)
        {
            SoundManager.PlaySound("ButtonClick");
        }
    }

    public void AddValueToThemometer()
    {
        // Each event call raises the stored value by 0.2.
        thermometerValue += 0.2;
        thermometerText.text = Math.Round(thermometerValue, 1).ToString();
    }


    public void PlaySound(string soundName)
    {
        SoundManager.PlaySound(soundName);
    }

    public void SetOrderInLayer()
    {
        // The parent must carry a Canvas; overrideSorting has to be on for the sortingOrder below
        // to take effect instead of the inherited order.
        transform.parent.GetComponent<Canvas>().overrideSorting = true;
        transform.parent.GetComponent<Canvas>().sortingOrder = 2;
    }

	public void PlayWinSound()
	{
		SoundManager.Instance.Play_WinSound ();
	}

	public void PlayLoseSound()
	{
		SoundManager.Instance.Play_LoseSound ();
	}

	public void Unpause()
	{
		GlobalVariables.paused = false;
	}

    public void LoadingTurnOffObject()
    {
        // Deactivating the parent also hides this object and stops its animation.
        transform.parent.gameObject.SetActive(false);
    }

    public void OrderInLayer(int i)
    {
        cleaningItem.GetComponent<Canvas>().sortingOrder = i;
    }

    public void DeactivateSelf()
    {
        gameObject.SetActive(false);
    }
}
