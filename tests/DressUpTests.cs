/*
 * Tests the dress-up screen. Character loads "DressUp" and builds a character with CharacterSetUp
 * tables of six entries per kind, one part object per slot and two category panels. Outfit reads
 * back which table entry each slot shows, and Items builds two-item lock holders for
 * DressUpLockLogic. The one test changes items, switches category and lifts locks. It then pauses,
 * resets the host and rebuilds the character to check that the outfit is restored.
 */
using System;
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class DressUpTests : GameTest
{
    /// <summary>
    /// Each part gets two ParticleSystem children; the test reads child 1's particle count after a
    /// change.
    /// </summary>
    static T Part<T>(string name) where T : Component
    {
        var part = Obj(name, null, typeof(T), typeof(Animator));
        Obj("Particles0", part.transform, typeof(ParticleSystem));
        Obj("Particles1", part.transform, typeof(ParticleSystem));
        return part.GetComponent<T>();
    }

    /// <summary>
    /// The Icon child is the image whose alpha the category switch dims along with the button.
    /// </summary>
    static Image CategoryButton(string name)
    {
        var button = Add<Image>(name);
        Add<Image>("Icon", button.transform);
        return button;
    }

    /// <summary>A category holder of two items, each with a Button and a LockBG overlay.</summary>
    static Transform Items(string name)
    {
        var holder = Obj(name).transform;
        for (int i = 0; i < 2; i++) Lock("LockBG", Obj("Item" + i, holder, typeof(Button)).transform).gameObject.SetActive(false);
        return holder;
    }

    /// <summary>
    /// new T() makes six separate instances, so Array.IndexOf in Outfit can tell the entries apart
    /// by reference.
    /// </summary>
    static T[] Six<T>() where T : new() => Enumerable.Range(0, 6).Select(_ => new T()).ToArray();

    /// <summary>"DressUp" loaded, with the character: six items of each kind, its slots and two category panels.</summary>
    static DressUpLogic Character()
    {
        Application.LoadLevel("DressUp");
        Host.Frame();
        var character = Obj("Character", null, typeof(CharacterSetUp), typeof(DressUpLogic));
        var setUp = character.GetComponent<CharacterSetUp>();
        setUp.tiara = Six<Sprite>(); setUp.earrings = Six<Sprite>(); setUp.necklace = Six<Sprite>(); setUp.Swimsuits = Six<Sprite>();
        setUp.hairFront = Six<SpriteMesh>(); setUp.hairBack = Six<SpriteMesh>(); setUp.tails = Six<SpriteMesh>();
        var logic = character.GetComponent<DressUpLogic>();
        logic.Character = new DressUpLogic.CharacterStruct
        {
            tiara = Part<SpriteRenderer>("Tiara"), hairFront = Part<SpriteMeshInstance>("HairFront"), hairBack = Part<SpriteMeshInstance>("HairBack"),
            earringsLeft = Part<SpriteRenderer>("EarringLeft"), earringsRight = Part<SpriteRenderer>("EarringRight"),
            necklace = Part<SpriteRenderer>("Necklace"), swimsuit = Part<SpriteRenderer>("Swimsuit"), tail = Part<SpriteMeshInstance>("Tail"),
        };
        logic.categoryTiaraAnimator = Add<Animator>("TiaraPanel");
        logic.categoryHairAnimator = Add<Animator>("HairPanel");
        logic.categoryTiaraButton = CategoryButton("TiaraButton");
        logic.categoryHairButton = CategoryButton("HairButton");
        return logic;
    }

    /// <summary>The item index each slot shows: tiara, hair front and back, both earrings, necklace, swimsuit, tail.</summary>
    static int[] Outfit(DressUpLogic logic)
    {
        var s = logic.GetComponent<CharacterSetUp>();
        var c = logic.Character;
        // Array.IndexOf returns -1 when a slot shows something outside its table.
        return new[] { Array.IndexOf(s.tiara, c.tiara.sprite), Array.IndexOf(s.hairFront, c.hairFront.spriteMesh), Array.IndexOf(s.hairBack, c.hairBack.spriteMesh),
            Array.IndexOf(s.earrings, c.earringsLeft.sprite), Array.IndexOf(s.earrings, c.earringsRight.sprite), Array.IndexOf(s.necklace, c.necklace.sprite),
            Array.IndexOf(s.Swimsuits, c.swimsuit.sprite), Array.IndexOf(s.tails, c.tail.spriteMesh) };
    }

    [Fact]
    public void ItemsChangeOneCategoryOpensAndLocksLift()
    {
        // Two items per kind. Tiara 1 gets a type 1 lock, hair 1 a type 2 lock and tail 0 a type 1
        // lock; the rest are unlocked.
        Add<GlobalVariables>("GlobalVariables");
        GlobalVariables.unlockAll = false;
        GlobalVariables.LOCK_dressUpTiaras = new[] { 0, 1 };
        GlobalVariables.LOCK_dressUpHairs = new[] { 0, 2 };
        GlobalVariables.LOCK_dressUpEarrings = GlobalVariables.LOCK_dressUpNecklaces = GlobalVariables.LOCK_dressUpSwimsuits = new[] { 0, 0 };
        GlobalVariables.LOCK_dressUpTails = new[] { 1, 0 };
        DressUpLogic logic = Character();

        var locks = Add<DressUpLockLogic>("LockLogic");
        locks.itemsHolderTiara = Items("Tiaras");
        locks.itemsHolderHair = Items("Hairs");
        locks.itemsHolderEarrings = Items("Earrings");
        locks.itemsHolderNecklace = Items("Necklaces");
        locks.itemsHolderSwimsuit = Items("Swimsuits");
        locks.itemsHolderTail = Items("Tails");
        Host.Frame();

        // After the first frame the hair panel plays Arive. The outfit is tiara 0, hair 5 front
        // and back, earrings, necklace and swimsuit 0, and tail 4.
        Assert.True(Playing(logic.categoryHairAnimator, "Arive"));
        Assert.Equal(new[] { 0, 5, 5, 0, 0, 0, 0, 4 }, Outfit(logic));
        // ChangeHair sets front and back hair together. The tiara, hair and swimsuit choices are
        // stored in GlobalVariables, and the tiara's second particle child holds 60 particles.
        logic.ChangeTiara(1);
        logic.ChangeHair(1);
        logic.ChangeSwimsuit(1);
        Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 1, 4 }, Outfit(logic));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { GlobalVariables.currentTiara, GlobalVariables.currentHair, GlobalVariables.currentSwimsuit });
        Assert.Equal(60, logic.Character.tiara.transform.GetChild(1).GetComponent<ParticleSystem>().particleCount);

        // ShowTiaras is called twice to show that a repeat keeps one state. The hair button and
        // its icon stay at half alpha with the hair panel departing, and the tiara button is white
        // with its panel arriving.
        logic.ShowTiaras();
        logic.ShowTiaras();
        Assert.Equal(0.5f, logic.categoryHairButton.color.a);
        Assert.Equal(0.5f, logic.categoryHairButton.transform.GetChild(0).GetComponent<Image>().color.a);
        Assert.True(Playing(logic.categoryHairAnimator, "Depart"));
        Assert.Equal(Color.white, logic.categoryTiaraButton.color);
        Assert.True(Playing(logic.categoryTiaraAnimator, "Arive"));

        // Locked items have non-interactable buttons. Hair 1's type 2 lock shows LockBG child 2,
        // and unlocked tiara 0's LockBG stays hidden.
        Transform[] locked = { locks.itemsHolderTiara.GetChild(1), locks.itemsHolderHair.GetChild(1), locks.itemsHolderTail.GetChild(0) };
        Assert.All(locked, item => Assert.False(item.GetComponent<Button>().interactable));
        Assert.True(locks.itemsHolderHair.GetChild(1).Find("LockBG").GetChild(2).gameObject.activeSelf);
        Assert.False(locks.itemsHolderTiara.GetChild(0).Find("LockBG").gameObject.activeSelf);

        locks.UnlockAllItems();
        Assert.All(locked, item => Assert.True(item.GetComponent<Button>().interactable));
        Assert.All(locked, item => Assert.False(item.Find("LockBG").gameObject.activeSelf));

        // Paused in "DressUp", quit, started again and back in "DressUp": the outfit comes back.
        Host.Pause(true);
        Host.Reset();
        // A new GlobalVariables object is added before the character is rebuilt, as at the start
        // of the test.
        Add<GlobalVariables>("GlobalVariables");
        logic = Character();
        Host.Frame();
        Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 1, 4 }, Outfit(logic));
    }
}
