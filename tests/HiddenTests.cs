/*
 * Plays a hidden-object level end to end through HiddenLevelManager. Hidden() builds a level with
 * six objects, three layouts, three items to find and five shown, then runs one frame. Taps go
 * through Host.Release with a frame after each, so the manager sees them as hits or misses. The
 * tests check the layout, the hint count saved in PlayerPrefs, the found marks, the arrow
 * animations, the win screen and the pause after repeated misses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class HiddenTests : GameTest
{
    /// <summary>
    /// Set by Hidden(); list holds the to-find entries and objects holds the six hidden objects.
    /// </summary>
    HiddenLevelManager hidden;
    Transform list, objects;
    GameObject scroll;

    /// <summary>A hidden-object scene: six objects, three level layouts, three items to find and five shown.</summary>
    void Hidden()
    {
        Application.LoadLevel("HiddenObjects");
        Host.Frame();
        Transform canvas = Add<MenuManager>("Canvas").transform;
        hidden = Add<HiddenLevelManager>("HiddenLevelManager");
        hidden.mermaidHolder = Mermaid();
        hidden.arrows = Add<Animator>("Arrows");
        hidden.hints = 2;
        Transform counter = Obj("HintCounter").transform;
        hidden.hintsLeft = Add<Image>("HintsLeft", counter);
        Obj("NoHints", counter).SetActive(false);
        hidden.hintsLeftSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        hidden.bg = Add<Image>("Bg");
        // One background child per level layout; the test expects only the one for the current
        // level to be active.
        for (int i = 0; i < 3; i++) Obj("Bg" + i, hidden.bg.transform).SetActive(false);
        hidden.itemsToFind = 3;
        hidden.itemsDisplayed = 5;
        scroll = Obj("ItemsScroll", canvas, typeof(ScrollRect), typeof(ArrowsInScroll));
        scroll.GetComponent<ArrowsInScroll>().arrowsAnimator = hidden.arrows;
        list = hidden.itemsToFindHolder = Obj("Content", Obj("Viewport", scroll.transform).transform).transform;
        var entry = Obj("Entry", Obj("Prefabs").transform);
        // The prefab's parent is inactive, so the template entry stays out of view.
        entry.transform.parent.gameObject.SetActive(false);
        Add<Image>("Icon", entry.transform);
        Obj("Found", entry.transform).SetActive(false);
        hidden.itemsToFindPrefab = entry;
        objects = hidden.hiddenObjectsHolder = Obj("HiddenObjects").transform;
        for (int i = 0; i < 6; i++)
        {
            var image = Obj("ItemImage", Obj("Holder", Obj("Hidden" + i, objects).transform, typeof(Animator)).transform, typeof(Canvas), typeof(Image), typeof(Collider2D));
            image.GetComponent<Collider2D>().size = new Vector2(40, 40);
            image.GetComponent<Image>().sprite = new Sprite { name = "Sprite" + i };
        }
        // Object i in level L sits at x = -250 + 100·i, y = 100·L. Index 3 gives x = 50, and its
        // last argument, 13, is what the first test reads back as the canvas sorting order.
        hidden.levels = Enumerable.Range(0, 3).Select(level => new AdvancedLevelData
        {
            bgSprite = new Sprite(),
            items = Enumerable.Range(0, 6).Select(i => new ItemData(new Vector3(-250 + 100 * i, 100 * level, 0), Vector3.one * 2, Quaternion.identity, i + 10)).ToList()
        }).ToArray();
        hidden.winScreen = PopUp("WinScreen", canvas);
        hidden.popUpContinue = PopUp("PopUpContinue", canvas);
        hidden.winScreen.SetActive(false);
        hidden.popUpContinue.SetActive(false);
        hidden.missX = Obj("MissX").transform;
        hidden.homeButton = Add<Button>("Home");
        hidden.shopButton = Add<Button>("Shop");
        hidden.hintButton = Add<Button>("Hint");
        Host.Frame();
    }

    /// <summary>
    /// Entries in the to-find list are named by the index of the hidden object they stand for.
    /// </summary>
    int Listed(int i) => int.Parse(list.GetChild(i).name);

    Animator Holder(int index) => objects.GetChild(index).GetChild(0).GetComponent<Animator>();

    void Tap(Vector2 position)
    {
        Host.Release(position);
        Host.Frame();
    }

    /// <summary>
    /// Taps the ItemImage of the listed object at its world position, which lands inside its
    /// collider.
    /// </summary>
    void Find(int listIndex) => Tap(objects.GetChild(Listed(listIndex)).GetChild(0).GetChild(0).position);

    [Fact]
    public void ListedItemsAreFoundWithHintsAndMisses()
    {
        Hidden();
        int level = GlobalVariables.levelIndex;
        Assert.True(hidden.bg.transform.GetChild(level).gameObject.activeSelf);
        Assert.Equal(new Vector3(50, 100 * level, 0), objects.GetChild(3).localPosition);
        Assert.Equal(13, objects.GetChild(3).GetChild(0).GetChild(0).GetComponent<Canvas>().sortingOrder);
        int[] listed = { Listed(0), Listed(1), Listed(2) };
        // The three listed items are distinct and all among the five active objects.
        Assert.Equal(3, listed.Distinct().Count());
        Assert.Equal(5, objects.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.All(listed, i => Assert.True(objects.GetChild(i).gameObject.activeSelf));
        Assert.Same(objects.GetChild(listed[1]).GetChild(0).GetChild(0).GetComponent<Image>().sprite, list.GetChild(1).GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal(385, ((RectTransform)list).sizeDelta.y);
        Assert.True(Playing(hidden.arrows, "BotBlinking"));
        scroll.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.1f;
        // Ending a drag near the bottom switches the arrows from the bottom hint to the top one.
        Host.EndDrag(scroll, Vector2.zero);
        Assert.True(Playing(hidden.arrows, "TopBlinking"));

        hidden.Hint();
        Assert.True(Playing(Holder(listed[0]), "Hint"));
        // Hints starts at 2, so one hint leaves 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("Hints"));
        Assert.True(sounds.hintSound.isPlaying);

        // This point lies away from every object, so it counts as a miss.
        Tap(new Vector2(0, -300));
        Assert.True(hidden.missX.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, -300, 0), hidden.missX.position);
        Assert.True(sounds.missSound.isPlaying);

        Find(0);
        Assert.True(Playing(Holder(listed[0]), "Hit"));
        Assert.True(list.GetChild(0).GetChild(1).gameObject.activeSelf);
        hidden.Hint();
        Assert.True(Playing(Holder(listed[1]), "Hint"));
        // With the last hint used, the NoHints sibling is shown.
        Assert.True(hidden.hintsLeft.transform.parent.GetChild(1).gameObject.activeSelf);
        Find(1);
        hidden.Hint();
        // With no hints left, Hint neither animates the next item nor lowers the count below 0.
        Assert.False(Playing(Holder(listed[2]), "Hint"));
        Assert.Equal(0, PlayerPrefs.GetInt("Hints"));

        Find(2);
        // The last find pauses the game and disables hints at once. The win screen opens only
        // after about a second.
        Assert.False(hidden.hintButton.interactable);
        Assert.True(GlobalVariables.paused);
        Host.Run(1.1f);
        Assert.True(hidden.winScreen.activeSelf);
        Assert.True(hidden.winScreen.GetComponent<Menu>().IsOpen);
    }

    [Fact]
    public void FiveMissesWithinThreeSecondsPauseAndOlderMissesAreDropped()
    {
        Hidden();
        // Reflection reads the manager's private list of recent miss times.
        var taps = (List<float>)typeof(HiddenLevelManager).GetField("taps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hidden);
        for (int i = 0; i < 4; i++) Tap(new Vector2(0, -300));
        // One 3.5 s frame drops all four misses, since each is older than three seconds.
        Host.Frame(3.5f);
        Assert.Empty(taps);

        for (int i = 0; i < 4; i++) Tap(new Vector2(0, -300));
        Assert.False(GlobalVariables.paused);
        // The fifth miss within the window pauses the game and opens the continue pop-up.
        Tap(new Vector2(0, -300));
        Assert.True(GlobalVariables.paused);
        Assert.True(hidden.popUpContinue.activeSelf);
        Assert.True(hidden.popUpContinue.GetComponent<Menu>().IsOpen);
    }
}
