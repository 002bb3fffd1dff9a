/*
 * Keeps the game's AudioSources on one object that survives scene loads. Awake publishes the
 * component through the static Instance and marks its object to be kept. PlaySound looks a sound
 * up by child object name, while the Play_ and Stop_ methods use the assigned fields directly.
 */
using UnityEngine;

/// <summary>
/// The game's sounds, kept across scene loads. Each sound is an AudioSource; PlaySound finds one by
/// the name of its child object.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource winSound;
    public AudioSource loseSound;
    public AudioSource splash;
    public AudioSource inAppBought;
    public AudioSource objectHit;
    public AudioSource hintSound;
    public AudioSource missSound;
    public AudioSource vacum;
    public AudioSource scissors;

    void Awake()
    {
        // Each later SoundManager's Awake replaces Instance, so PlaySound always uses the latest
        // one.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void PlaySound(string soundName)
    {
        // Needs Awake to have set Instance first; Find looks only at direct children with exactly
        // that name.
        Transform sound = Instance.transform.Find(soundName);
        if (sound != null)
            sound.GetComponent<AudioSource>().Play();
        else
            Debug.Log("Sound not found: " + soundName);
    }

    public void Play_WinSound() { winSound.Play(); }

    public void Play_LoseSound() { loseSound.Play(); }

    public void Play_Splash() { splash.Play(); }

    public void Play_inAppBought() { inAppBought.Play(); }

    public void Play_ObjectHit() { objectHit.Play(); }

    public void Play_HintSound() { hintSound.Play(); }

    public void Play_MissSound() { missSound.Play(); }

    public void Play_Vacum() { vacum.Play(); }

    public void Stop_Vacum() { vacum.Stop(); }

    public void Play_Scissors() { scissors.Play(); }
}
