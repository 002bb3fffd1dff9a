using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity's scene files would do: building the objects of a scene with their
/// components and references. Only objects; what they do is the scripts' own work.
/// </summary>
public static class Scene
{
    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static GameObject At(GameObject g, float x, float y, float size = 0)
    {
        g.transform.position = new Vector3(x, y, 0);
        if (size > 0) g.GetComponent<Collider2D>().size = new Vector2(size, size);
        return g;
    }

    /// <summary>The first scene's SoundManager, one child AudioSource per sound.</summary>
    public static SoundManager Sounds()
    {
        var sounds = Obj("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sounds, Obj(f.Name, sounds.transform, typeof(AudioSource)).GetComponent<AudioSource>());
        Obj("ButtonClick", sounds.transform, typeof(AudioSource));
        return sounds;
    }

    public static MermaidHolder Mermaid()
    {
        var m = At(Obj("Mermaid", null, typeof(Image), typeof(Button), typeof(Collider2D), typeof(MermaidHolder)), -5000, -5000).GetComponent<MermaidHolder>();
        Obj("AnimHolder", m.transform, typeof(Animator));
        m.text = Obj("Text", m.transform, typeof(Text)).GetComponent<Text>();
        m.textPool = new[] { "Hello", "Help me" };
        return m;
    }

    /// <summary>A lock overlay as the item buttons carry it: LockScript (with a Button) and its three graphics.</summary>
    public static LockScript Lock(string name, Transform item)
    {
        var l = Obj(name, item, typeof(Button), typeof(LockScript));
        for (int i = 0; i < 3; i++) Obj("Graphic" + i, l.transform).SetActive(false);
        return l.GetComponent<LockScript>();
    }

    /// <summary>
    /// The Decoration scene: the tank (deco placeholders as child 0, then Sand), 20 fish buttons that
    /// spawn their fish through the manager and 20 deco buttons that set their decoration, each with
    /// its lock, the footer with the trash bin, Canvas/TopLimit and the fish prefabs.
    /// </summary>
    public static DecorationManager Decoration()
    {
        Transform canvas = Obj("Canvas", null, typeof(MenuManager)).transform;
        var footer = Obj("Footer", canvas).transform;
        foreach (string n in new[] { "ShopButton", "ClearButton", "HomeButtonCheck" }) Obj(n, footer, typeof(Button));
        At(Obj("TrashBin", footer, typeof(Animator), typeof(Collider2D)), 0, -500, 100);
        At(Obj("TopLimit", canvas), 0, 400);
        var tank = Obj("InsideTank", Obj("MainFishTank", canvas).transform, typeof(Animator)).transform;
        ((RectTransform)tank).sizeDelta = new Vector2(800, 600);
        var decos = Obj("Decos", tank).transform;
        Obj("Sand", tank);
        var prefabs = Obj("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        var manager = Obj("DecorationManager", null, typeof(DecorationManager)).GetComponent<DecorationManager>();
        manager.mermaidHolder = Mermaid();
        manager.fishParent = tank;
        manager.sparkle = Obj("Sparkle", null, typeof(ParticleSystem)).transform;
        manager.fishPrefabs = Enumerable.Range(0, 20).Select(i => FishPrefab(i, prefabs)).ToArray();
        manager.emptySprite = new Sprite();
        manager.decoSprites = Enumerable.Range(0, 20).Select(i => new Sprite { name = "Deco" + i }).ToArray();
        manager.decoPlaceHolders = Enumerable.Range(0, 5).Select(i =>
        {
            var holder = Obj("PlaceHolder" + i, decos, typeof(Image));
            Obj("Particles0", holder.transform, typeof(ParticleSystem));
            Obj("Particles1", holder.transform, typeof(ParticleSystem));
            return holder.transform;
        }).ToArray();
        manager.fishButtonsHolder = Buttons("FishContent", canvas);
        manager.decosButtonsHolder = Buttons("DecoContent", canvas);
        for (int i = 0; i < 20; i++)
        {
            int index = i;
            manager.fishButtonsHolder.GetChild(i).GetComponent<Button>().onClick.AddListener(() => manager.InstantiateFishPrefab(index));
            manager.decosButtonsHolder.GetChild(i).GetComponent<Button>().onClick.AddListener(() => manager.SetDeco(index));
        }
        return manager;
    }

    static GameObject FishPrefab(int index, Transform prefabs)
    {
        var fish = Obj("Fish" + index, prefabs, typeof(Collider2D), typeof(ObjectMovementScript), typeof(FishDragScript));
        fish.tag = "Fish";
        fish.GetComponent<Collider2D>().size = new Vector2(40, 40);
        var movement = fish.GetComponent<ObjectMovementScript>();
        movement.setParentAsBorder = true;
        movement.borderOffset = 50;
        movement.movementSpeed = 1;
        movement.redirectTimeMin = 1;
        movement.redirectTimeMax = 3;
        fish.GetComponent<FishDragScript>().draggingSpeed = 10;
        fish.GetComponent<FishDragScript>().siblingIndex = index;
        Obj("Body", fish.transform, typeof(Animator));
        return fish;
    }

    /// <summary>20 buttons under a ScrollRect/Viewport/name, each with an icon, a lock and a selection marker.</summary>
    static Transform Buttons(string name, Transform canvas)
    {
        var scroll = Obj(name + "Scroll", canvas, typeof(ScrollRect));
        var content = Obj(name, Obj("Viewport", scroll.transform).transform).transform;
        for (int i = 0; i < 20; i++)
        {
            var button = Obj("Button" + i, content, typeof(Button));
            Obj("Icon", button.transform);
            Lock("Lock", button.transform).gameObject.SetActive(false);
            Obj("Selected", button.transform).SetActive(false);
        }
        return content;
    }
}
