using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class FlowTests : GameTest
{
    [Fact]
    public void ChosenSceneLoadsThroughLoadingScene()
    {
        var loaded = new List<string>();
        // Hooking sceneLoaded records the order of loads. Adding LoadingScene whenever the loading
        // scene opens gives that scene its behaviour, so it can go on to the chosen scene.
        SceneManager.sceneLoaded = name =>
        {
            loaded.Add(name);
            if (name == "LoadingScene") Add<LoadingScene>("LoadingPanel");
        };
        Add<IntroLoading>("Intro").LoadSpashScreen();
        Host.Frame();
        Assert.Equal("Splash", Application.loadedLevelName);

        Add<MenuManager>("Canvas").LoadScene("Decoration");
        Host.Run(0.1f);
        // The chosen scene arrives only after the loading scene, and 0.1 s of running is enough
        // for both loads.
        Assert.Equal(new[] { "Splash", "LoadingScene", "Decoration" }, loaded);

        Add<AnimEvents>("Anim").LoadScene();
        Host.Run(0.1f);
        // Indices 3 and 4 are the two loads after the first three, so starting from an animation
        // event takes the same route.
        Assert.Equal(new[] { "LoadingScene", "Decoration" }, loaded.GetRange(3, 2));
        // SoundManager comes from the test constructor, so this checks it outlives every load.
        Assert.NotNull(GameObject.Find("SoundManager"));
    }

    [Fact]
    public void LockTablesLoadAndOutfitSavesOnPauseInDressUp()
    {
        GlobalVariables.unlockAll = false;
        GlobalVariables.currentTiara = 2; // Awake puts the first-launch outfit back
        // Going by the asserts below, each '#'-separated group becomes one array with one int per
        // digit: "10000" gives {1,0,0,0,0} and "012" gives {0,1,2}.
        PlayerPrefs.SetString("DoctorLockString", "10000#1#22#012");
        var globals = Add<GlobalVariables>("GlobalVariables");

        Assert.Equal(20, GlobalVariables.fishIndexes.Length);
        Assert.All(GlobalVariables.decoIndexes, i => Assert.Equal(-1, i));
        Assert.Equal(new[] { 20, 20 }, new[] { GlobalVariables.LOCK_decorationFishes.Length, GlobalVariables.LOCK_decorationDecos.Length });
        Assert.Equal(new[] { 0, 1, 1, 0, 0 }, GlobalVariables.LOCK_decorationFishes[..5]);
        Assert.Equal(new[] { 7, 6, 6, 8, 12, 5 }, new[] { GlobalVariables.LOCK_dressUpTiaras.Length, GlobalVariables.LOCK_dressUpHairs.Length,
            GlobalVariables.LOCK_dressUpEarrings.Length, GlobalVariables.LOCK_dressUpNecklaces.Length,
            GlobalVariables.LOCK_dressUpSwimsuits.Length, GlobalVariables.LOCK_dressUpTails.Length });
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, GlobalVariables.LOCK_doctorPatients);
        Assert.Equal(new[] { 1 }, GlobalVariables.LOCK_doctorPopUp0);
        Assert.Equal(new[] { 2, 2 }, GlobalVariables.LOCK_doctorPopUp1);
        Assert.Equal(new[] { 0, 1, 2 }, GlobalVariables.LOCK_doctorPopUp2);

        // Pausing outside DressUp must not save the outfit.
        Host.Pause(true);
        Assert.False(PlayerPrefs.HasKey("DressUpClothesString"));

        Application.LoadLevel("DressUp");
        Host.Frame();
        // Resuming in DressUp does not save; only the following pause writes the key.
        Host.Pause(false);
        Assert.False(PlayerPrefs.HasKey("DressUpClothesString"));
        Host.Pause(true);
        Assert.Equal("0#5#0#0#0#4", PlayerPrefs.GetString("DressUpClothesString"));

        globals.DisableLog();
        // After DisableLog, Debug.Log output no longer reaches the console that Log captures.
        Assert.Equal("", Log(() => Debug.Log("hidden")));
    }

    [Fact]
    public void PopUpOpensAndPanelsHide()
    {
        var canvas = Add<MenuManager>("Canvas");
        var popUp = PopUp("PopUp", canvas.transform);
        popUp.SetActive(false);
        var panel = Obj("Panel", canvas.transform);

        canvas.ShowPopUpMenu(popUp);
        var menu = popUp.GetComponent<Menu>();
        Assert.True(popUp.activeSelf);
        Assert.True(menu.IsOpen);

        menu.DisableObject("Canvas/Panel");
        Assert.False(panel.activeSelf);
        // No assert follows, because the check is only that an unknown path does not throw.
        menu.DisableObject("Canvas/Missing");

        menu.ResetObject();
        Assert.False(popUp.activeSelf);
    }

    [Fact]
    public void MermaidShowsAfterDelayAndDeparts()
    {
        var mermaid = Mermaid();
        GameObject holder = mermaid.transform.GetChild(0).gameObject;
        Host.Frame();
        Assert.Contains(mermaid.text.text, mermaid.textPool);
        Assert.False(holder.activeSelf);

        // The second call at 0.6 s restarts the one-second delay. At 1.5 s the holder is still
        // hidden even though the first call's delay has ended. It appears only by 1.7 s, which is
        // 1.1 s after the second call.
        mermaid.ShowMermaid(1f);
        Host.Run(0.6f);
        mermaid.ShowMermaid(1f);
        Host.Run(0.9f);
        Assert.False(holder.activeSelf);
        Host.Run(0.2f);
        Assert.True(holder.activeSelf);
        // The button stays off for about a second after the mermaid appears.
        Assert.False(mermaid.GetComponent<Button>().enabled);
        Host.Run(1f);
        Assert.True(mermaid.GetComponent<Button>().enabled);

        mermaid.HideMermaid();
        Assert.True(Playing(holder.GetComponent<Animator>(), "MermaidDepart"));
        Assert.False(mermaid.GetComponent<Button>().enabled);
        Host.Run(1.1f);
        Assert.False(holder.activeSelf);
        Assert.False(mermaid.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void SoundsPlayByNameAndFromAnimationEvents()
    {
        var events = Add<AnimEvents>("Anim");
        AudioSource click = sounds.transform.Find("ButtonClick").GetComponent<AudioSource>();

        events.PlayButtonClickSound(false);
        Assert.False(click.isPlaying);
        events.PlayButtonClickSound(true);
        Assert.True(click.isPlaying);

        events.PlaySound("missSound");
        events.PlayWinSound();
        events.PlayLoseSound();
        Assert.True(sounds.missSound.isPlaying && sounds.winSound.isPlaying && sounds.loseSound.isPlaying);

        SoundManager.Instance.Play_Vacum();
        Assert.True(sounds.vacum.isPlaying);
        SoundManager.Instance.Stop_Vacum();
        Assert.False(sounds.vacum.isPlaying);
    }

    [Fact]
    public void AnimationEventHelpers()
    {
        // The AnimEvents object is a child of a Canvas object, so the helpers act on their
        // parent's Canvas and GameObject.
        var item = Obj("Item", null, typeof(Canvas));
        var events = Obj("Anim", item.transform, typeof(AnimEvents)).GetComponent<AnimEvents>();
        Host.Frame();

        events.SetOrderInLayer();
        Assert.True(item.GetComponent<Canvas>().overrideSorting);
        Assert.Equal(2, item.GetComponent<Canvas>().sortingOrder);
        events.OrderInLayer(5);
        Assert.Equal(5, item.GetComponent<Canvas>().sortingOrder);

        GlobalVariables.paused = true;
        events.Unpause();
        Assert.False(GlobalVariables.paused);

        events.DeactivateSelf();
        Assert.False(events.gameObject.activeSelf);
        // LoadingTurnOffObject deactivates the parent, not the object itself.
        events.LoadingTurnOffObject();
        Assert.False(item.activeSelf);
    }
}
