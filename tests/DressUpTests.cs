using Anima2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class DressUpTests : GameTest
{
    static T Part<T>(string name) where T : Component
    {
        var part = Obj(name, null, typeof(T), typeof(Animator));
        Obj("Particles0", part.transform, typeof(ParticleSystem));
        Obj("Particles1", part.transform, typeof(ParticleSystem));
        return part.GetComponent<T>();
    }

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

    [Fact]
    public void J14_ItemsChangeOneCategoryOpensAndLocksLift()
    {
        GlobalVariables.unlockAll = false;
        GlobalVariables.LOCK_dressUpTiaras = new[] { 0, 1 };
        GlobalVariables.LOCK_dressUpHairs = new[] { 0, 2 };
        GlobalVariables.LOCK_dressUpEarrings = GlobalVariables.LOCK_dressUpNecklaces = GlobalVariables.LOCK_dressUpSwimsuits = new[] { 0, 0 };
        GlobalVariables.LOCK_dressUpTails = new[] { 1, 0 };
        Application.LoadLevel("DressUp");
        Host.Frame();

        var character = Obj("Character", null, typeof(CharacterSetUp), typeof(DressUpLogic));
        var setUp = character.GetComponent<CharacterSetUp>();
        setUp.tiara = new[] { new Sprite(), new Sprite() };
        setUp.Swimsuits = new[] { new Sprite(), new Sprite() };
        setUp.hairFront = new[] { new SpriteMesh(), new SpriteMesh() };
        setUp.hairBack = new[] { new SpriteMesh(), new SpriteMesh() };
        var logic = character.GetComponent<DressUpLogic>();
        logic.Character.tiara = Part<SpriteRenderer>("Tiara");
        logic.Character.swimsuit = Part<SpriteRenderer>("Swimsuit");
        logic.Character.hairFront = Part<SpriteMeshInstance>("HairFront");
        logic.Character.hairBack = Part<SpriteMeshInstance>("HairBack");
        logic.categoryTiaraAnimator = Add<Animator>("TiaraPanel");
        logic.categoryHairAnimator = Add<Animator>("HairPanel");
        logic.categoryTiaraButton = CategoryButton("TiaraButton");
        logic.categoryHairButton = CategoryButton("HairButton");

        var locks = Add<DressUpLockLogic>("LockLogic");
        locks.itemsHolderTiara = Items("Tiaras");
        locks.itemsHolderHair = Items("Hairs");
        locks.itemsHolderEarrings = Items("Earrings");
        locks.itemsHolderNecklace = Items("Necklaces");
        locks.itemsHolderSwimsuit = Items("Swimsuits");
        locks.itemsHolderTail = Items("Tails");
        Host.Frame();

        Assert.True(Playing(logic.categoryHairAnimator, "Arive"));
        logic.ChangeTiara(1);
        logic.ChangeHair(1);
        logic.ChangeSwimsuit(1);
        Assert.Same(setUp.tiara[1], logic.Character.tiara.sprite);
        Assert.Same(setUp.hairFront[1], logic.Character.hairFront.spriteMesh);
        Assert.Same(setUp.hairBack[1], logic.Character.hairBack.spriteMesh);
        Assert.Same(setUp.Swimsuits[1], logic.Character.swimsuit.sprite);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { GlobalVariables.currentTiara, GlobalVariables.currentHair, GlobalVariables.currentSwimsuit });
        Assert.Equal(60, logic.Character.tiara.transform.GetChild(1).GetComponent<ParticleSystem>().particleCount);

        logic.ShowTiaras();
        logic.ShowTiaras();
        Assert.Equal(0.5f, logic.categoryHairButton.color.a);
        Assert.Equal(0.5f, logic.categoryHairButton.transform.GetChild(0).GetComponent<Image>().color.a);
        Assert.True(Playing(logic.categoryHairAnimator, "Depart"));
        Assert.Equal(Color.white, logic.categoryTiaraButton.color);
        Assert.True(Playing(logic.categoryTiaraAnimator, "Arive"));

        Transform[] locked = { locks.itemsHolderTiara.GetChild(1), locks.itemsHolderHair.GetChild(1), locks.itemsHolderTail.GetChild(0) };
        Assert.All(locked, item => Assert.False(item.GetComponent<Button>().interactable));
        Assert.True(locks.itemsHolderHair.GetChild(1).Find("LockBG").GetChild(2).gameObject.activeSelf);
        Assert.False(locks.itemsHolderTiara.GetChild(0).Find("LockBG").gameObject.activeSelf);

        locks.UnlockAllItems();
        Assert.All(locked, item => Assert.True(item.GetComponent<Button>().interactable));
        Assert.All(locked, item => Assert.False(item.Find("LockBG").gameObject.activeSelf));
    }
}
