using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Scene;

// The engine stand-in's scene is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, cleared PlayerPrefs and the game's statics as they are at
/// launch, with the first scene's SoundManager in place.
/// </summary>
public abstract class GameTest
{
    protected readonly SoundManager sounds;

    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        GlobalVariables.unlockAll = true;
        GlobalVariables.decoTutorialShown = true;
        GlobalVariables.sceneLoading = false;
        GlobalVariables.paused = false;
        GlobalVariables.fishIndexes = new int[20];
        GlobalVariables.decoIndexes = new[] { -1, -1, -1, -1, -1 };
        DoctorTutorial.tutorialPaused = false;

        sounds = Scene.Sounds();
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    protected static bool Playing(Animator anim, string state) => anim.GetCurrentAnimatorStateInfo(0).IsTag(state);

    protected static string Log(Action action)
    {
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(old); }
        return output.ToString();
    }

    /// <summary>A pop-up: a Menu with its Animator.</summary>
    protected static GameObject PopUp(string name, Transform parent) => Obj(name, parent, typeof(Animator), typeof(Menu));
}
