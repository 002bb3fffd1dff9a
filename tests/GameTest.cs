using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

        sounds = Add<SoundManager>("SoundManager");
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sounds, Add<AudioSource>(f.Name, sounds.transform));
        Add<AudioSource>("ButtonClick", sounds.transform);
    }

    protected static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    protected static GameObject At(GameObject g, float x, float y, float size = 0)
    {
        g.transform.position = new Vector3(x, y, 0);
        if (size > 0) g.GetComponent<Collider2D>().size = new Vector2(size, size);
        return g;
    }

    protected static bool Playing(Animator anim, string state) => anim.GetCurrentAnimatorStateInfo(0).IsTag(state);

    protected static string Log(Action action)
    {
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(old); }
        return output.ToString();
    }

    /// <summary>A Canvas with its MenuManager and a pop-up (Menu with its Animator) under it.</summary>
    protected static GameObject PopUp(string name, Transform parent) => Obj(name, parent, typeof(Animator), typeof(Menu));

    protected static MermaidHolder Mermaid()
    {
        var m = At(Obj("Mermaid", null, typeof(Image), typeof(Button), typeof(Collider2D), typeof(MermaidHolder)), -5000, -5000).GetComponent<MermaidHolder>();
        Obj("AnimHolder", m.transform, typeof(Animator));
        m.text = Add<Text>("Text", m.transform);
        m.textPool = new[] { "Hello", "Help me" };
        return m;
    }

    /// <summary>A lock overlay as the item buttons carry it: LockScript (with a Button) and its three graphics.</summary>
    protected static LockScript Lock(string name, Transform item)
    {
        var l = Obj(name, item, typeof(Button), typeof(LockScript));
        for (int i = 0; i < 3; i++) Obj("Graphic" + i, l.transform).SetActive(false);
        return l.GetComponent<LockScript>();
    }
}
