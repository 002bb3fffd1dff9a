/*
 * Tests the aquarium decoration screen. Four of the six tests load the "Decoration" scene through
 * Aquarium and wait about 1.5 seconds. They then call manager methods, or use the host to press,
 * point and release. Each check reads the tank's children, the GlobalVariables count arrays, the
 * placeholder sprites and the button states. The GlobalVariables fields are static, so a test sets
 * the lock tables, index arrays or tutorial flag it relies on before it loads the scene.
 * Fish(index) and DropOnBin use the fields that Aquarium fills, so Aquarium must run first in any
 * test that calls them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class DecorationTests : GameTest
{
    /// <summary>
    /// Null until Aquarium runs; the tests reach the scene's holders, sprites and placeholders
    /// through it.
    /// </summary>
    DecorationManager manager;
    /// <summary>
    /// The tank's child count includes two children that are not fish. After ClearTank it drops to
    /// 2, and restored or spawned fish follow those two.
    /// </summary>
    Transform tank, canvas, fishButtons, decoButtons;
    GameObject bin;

    /// <summary>The Decoration scene, loaded as the game loads it.</summary>
    void Aquarium()
    {
        // The frame runs before the lookups below, so they find the objects of the newly loaded
        // scene.
        Application.LoadLevel("Decoration");
        Host.Frame();
        manager = Scene.Decoration();
        tank = manager.fishParent;
        canvas = GameObject.Find("Canvas").transform;
        fishButtons = manager.fishButtonsHolder;
        decoButtons = manager.decosButtonsHolder;
        bin = GameObject.Find("Canvas/Footer/TrashBin");
    }

    /// <summary>
    /// Indexes count the two non-fish children too, so the first spawned fish is Fish(2) in these
    /// tests.
    /// </summary>
    Transform Fish(int index) => tank.GetChild(index);

    /// <summary>Picks a fish up, carries it onto the trash bin and lets go.</summary>
    void DropOnBin(GameObject fish)
    {
        // The 2-second run lets the held fish follow the pointer onto the bin before release. The
        // trailing frame lets Unity's deferred destroy finish, which callers check with fish ==
        // null.
        Host.Press(fish.transform.position, fish);
        Host.Point(bin.transform.position);
        Host.Run(2);
        Host.Release(bin.transform.position, fish);
        Host.Frame();
    }

    [Fact]
    public void LocksDisableItemsAndType2OpensShop()
    {
        // Four items under a MenuManager canvas, each a Button holding a lock. The shop pop-up is
        // hidden after the first frame, so the test can see a requirement check open it again.
        var canvas = Add<MenuManager>("Canvas");
        var shop = PopUp("PopUpShop", Obj("PopUps", canvas.transform).transform);
        LockScript[] locks = Enumerable.Range(0, 4).Select(i => Lock("Lock", Obj("Item" + i, canvas.transform, typeof(Button)).transform)).ToArray();
        Host.Frame();
        shop.SetActive(false);

        // Lock types as the asserts read them. Type 0 hides the lock object itself. Types 1 and 2
        // show the lock's child with that index and make the parent button non-interactable. Type
        // 7 is rejected with a logged message, and item 3's button stays interactable.
        locks[0].LockItem(0);
        locks[1].LockItem(1);
        locks[2].LockItem(2);
        Assert.Contains("can't be locked", Log(() => locks[3].LockItem(7)));

        Assert.False(locks[0].gameObject.activeSelf);
        Assert.True(locks[1].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(locks[1].transform.parent.GetComponent<Button>().interactable);
        Assert.True(locks[2].transform.GetChild(2).gameObject.activeSelf);
        Assert.False(locks[2].transform.parent.GetComponent<Button>().interactable);
        Assert.True(locks[3].transform.parent.GetComponent<Button>().interactable);

        // Only the type 2 lock opens the shop. The type 1 check leaves it hidden, while the type 2
        // check shows it with its Menu reporting IsOpen.
        locks[1].CheckForRequirement();
        Assert.False(shop.activeSelf);
        locks[2].CheckForRequirement();
        Assert.True(shop.activeSelf);
        Assert.True(shop.GetComponent<Menu>().IsOpen);
    }

    [Fact]
    public void TankRestoresAddsClearsAndCapsFish()
    {
        // Fish 3 gets a type 1 lock and deco 5 a type 2 lock. Two saved fish of kind 1 and deco 9
        // in placeholder 2 are expected back after the load.
        GlobalVariables.unlockAll = false;
        GlobalVariables.LOCK_decorationFishes = new int[20];
        GlobalVariables.LOCK_decorationDecos = new int[20];
        GlobalVariables.LOCK_decorationFishes[3] = 1;
        GlobalVariables.LOCK_decorationDecos[5] = 2;
        GlobalVariables.fishIndexes[1] = 2;
        GlobalVariables.decoIndexes[2] = 9;
        Aquarium();
        Host.Run(1.5f);

        // 4 children means the two non-fish children plus two restored fish of kind 1. The restore
        // leaves fishIndexes[1] at 2 rather than counting the fish again.
        Assert.Equal(4, tank.childCount);
        Assert.Equal(2, GlobalVariables.fishIndexes[1]);
        Assert.Same(manager.decoSprites[9], manager.decoPlaceHolders[2].GetComponent<Image>().sprite);
        Assert.False(fishButtons.GetChild(3).GetComponent<Button>().interactable);
        Assert.False(decoButtons.GetChild(5).GetComponent<Button>().interactable);
        Assert.True(fishButtons.GetChild(4).GetComponent<Button>().interactable);

        // One added fish of kind 0 leaves fishIndexes[0] at 1, plays the splash sound and makes
        // the tank's fifth child.
        manager.InstantiateFishPrefab(0);
        Assert.Equal(1, GlobalVariables.fishIndexes[0]);
        Assert.True(sounds.splash.isPlaying);
        Assert.Equal(5, tank.childCount);

        // SetDeco toggles. Deco 1 goes into placeholder 0, is recorded as decoIndexes[0] = 1,
        // fills the first particle child to 700 and shows the button's child 2. Calling it again
        // with the same deco puts back the empty sprite and writes -1.
        manager.SetDeco(1);
        Assert.Same(manager.decoSprites[1], manager.decoPlaceHolders[0].GetComponent<Image>().sprite);
        Assert.Equal(1, GlobalVariables.decoIndexes[0]);
        Assert.Equal(700, manager.decoPlaceHolders[0].GetChild(0).GetComponent<ParticleSystem>().particleCount);
        Assert.True(decoButtons.GetChild(1).GetChild(2).gameObject.activeSelf);
        manager.SetDeco(1);
        Assert.Same(manager.emptySprite, manager.decoPlaceHolders[0].GetComponent<Image>().sprite);
        Assert.Equal(-1, GlobalVariables.decoIndexes[0]);

        // UnlockAllItems lifts both lock types: fish 3's button becomes interactable and deco 5's
        // lock overlay (child 1) is hidden.
        manager.UnlockAllItems();
        Assert.True(fishButtons.GetChild(3).GetComponent<Button>().interactable);
        Assert.False(decoButtons.GetChild(5).GetChild(1).gameObject.activeSelf);

        // After ClearTank and a frame for the destroys, only the two non-fish children remain,
        // every fish count is 0, every deco slot is -1 and placeholder 2 shows the empty sprite.
        manager.ClearTank();
        Host.Frame();
        Assert.Equal(2, tank.childCount);
        Assert.All(GlobalVariables.fishIndexes, n => Assert.Equal(0, n));
        Assert.All(GlobalVariables.decoIndexes, n => Assert.Equal(-1, n));
        Assert.Same(manager.emptySprite, manager.decoPlaceHolders[2].GetComponent<Image>().sprite);

        // 31 clicks on fish button 0 hit the cap. The tank reaches 32 children (2 non-fish plus 30
        // fish), fishIndexes[0] stops at 30 and the tank animator plays AquariumFull.
        for (int i = 0; i < 31; i++) fishButtons.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(32, tank.childCount);
        Assert.Equal(30, GlobalVariables.fishIndexes[0]);
        Assert.True(Playing(tank.GetComponent<Animator>(), "AquariumFull"));
    }

    [Fact]
    public void SetDecoReplacesWithinItsPlaceholder()
    {
        // Decos 4 and 6 end up in the same placeholder, so the second call replaces the first.
        // decoIndexes keeps only 6 at slot 1, button 4's marker (child 2) hides and button 6's
        // shows, and placeholder 1's second particle child holds 200.
        Aquarium();
        Host.Run(1.5f);
        manager.SetDeco(4);
        manager.SetDeco(6);

        Assert.Equal(new[] { -1, 6, -1, -1, -1 }, GlobalVariables.decoIndexes);
        Assert.Same(manager.decoSprites[6], manager.decoPlaceHolders[1].GetComponent<Image>().sprite);
        Assert.False(decoButtons.GetChild(4).GetChild(2).gameObject.activeSelf);
        Assert.True(decoButtons.GetChild(6).GetChild(2).gameObject.activeSelf);
        Assert.Equal(200, manager.decoPlaceHolders[1].GetChild(1).GetComponent<ParticleSystem>().particleCount);
    }

    [Fact]
    public void FishSwimsInsideParentBorders()
    {
        // The Cleaning scene is loaded and a bare 800 x 600 parent is built, so the movement
        // script runs without the aquarium around it.
        Application.LoadLevel("Cleaning");
        Host.Frame();
        var parent = Obj("Tank");
        ((RectTransform)parent.transform).sizeDelta = new Vector2(800, 600);
        var fish = Obj("Fish", parent.transform, typeof(ObjectMovementScript)).GetComponent<ObjectMovementScript>();
        fish.movementSpeed = 300;
        fish.translationVector = new Vector3(1, 0, 0);
        fish.maxAngle = 40;
        fish.redirectTimeMin = 0.5f;
        fish.redirectTimeMax = 1;
        fish.randomizeDirection = true;
        // With a 50 offset, each border is half the parent size minus the offset: 600 / 2 - 50 =
        // 250 for top and -250 for bottom, and 800 / 2 - 50 = 350 for right and -350 for left.
        fish.SetParentAsBorder(50);
        Assert.Equal(new[] { 250f, -250f, 350f, -350f }, new[] { fish.topBorder, fish.botBorder, fish.rightBorder, fish.leftBorder });

        Host.Frame();
        // With randomizeDirection and maxAngle 40, a single frame already turns the fish away from
        // zero rotation.
        Assert.NotEqual(0f, fish.transform.eulerAngles.z);
        bool reachedBorder = false;
        // Over 3000 frames the fish must stay inside the outer range. At least once it must pass
        // 345 in x or 245 in y, within 5 units of a border, to show it really reaches the edges.
        for (int i = 0; i < 3000; i++)
        {
            Host.Frame();
            Vector3 p = fish.transform.localPosition;
            // A push-back at a corner can carry it two push-backs (2 x speed / 20) past an edge.
            Assert.InRange(p.x, -395, 395);
            Assert.InRange(p.y, -295, 295);
            reachedBorder |= System.Math.Abs(p.x) > 345 || System.Math.Abs(p.y) > 245;
        }
        Assert.True(reachedBorder);

        // A 100-wide parent with a 50 offset leaves no horizontal room (100 / 2 - 50 = 0).
        // InitializeMovement therefore logs "out of borders" and leaves the fish at (7, 7, 0).
        var narrow = Obj("Narrow");
        ((RectTransform)narrow.transform).sizeDelta = new Vector2(100, 600);
        var stuck = Obj("Fish2", narrow.transform, typeof(ObjectMovementScript)).GetComponent<ObjectMovementScript>();
        stuck.setParentAsBorder = true;
        stuck.borderOffset = 50;
        stuck.transform.localPosition = new Vector3(7, 7, 0);
        GlobalVariables.sceneLoading = true;
        Assert.Contains("out of borders", Log(() => stuck.InitializeMovement(0, 15, 0, 0, true, false)));
        Assert.Equal(new Vector3(7, 7, 0), stuck.transform.localPosition);
    }

    [Fact]
    public void DroppedOnBinFishIsDestroyedElseReturns()
    {
        Aquarium();
        Host.Run(1.5f);
        // Two fish of kind 0 are added and Fish(2), the first of them, is dragged. Its
        // spawnPosition is saved to check where it returns.
        manager.InstantiateFishPrefab(0);
        manager.InstantiateFishPrefab(0);
        Host.Frame();
        GameObject fish = Fish(2).gameObject;
        Vector3 spawn = fish.GetComponent<ObjectMovementScript>().spawnPosition;

        // While held, the fish's movement script is off and the fish is moved under the canvas.
        Host.Press(fish.transform.position, fish);
        Assert.False(fish.GetComponent<ObjectMovementScript>().enabled);
        Assert.Same(canvas, fish.transform.parent);
        // Pointing far above the screen leaves the fish between 390 and 400.01 in y, so the drag
        // does not follow the pointer past that height.
        Host.Point(new Vector2(0, 900));
        Host.Run(2);
        Assert.InRange(fish.transform.position.y, 390, 400.01f);

        // Hovering over the bin plays TrashScaleUp, and moving away plays TrashScaleDown.
        Host.Point(bin.transform.position);
        Host.Run(2);
        Assert.True(Playing(bin.GetComponent<Animator>(), "TrashScaleUp"));
        Host.Point(Vector2.zero);
        Host.Run(2);
        Assert.True(Playing(bin.GetComponent<Animator>(), "TrashScaleDown"));
        // Released away from the bin, the fish goes back under the tank to within 1 unit of its
        // spawn position and swims again, and the kind 0 count stays 2.
        Host.Release(Vector2.zero, fish);
        Host.Frame();
        Assert.Same(tank, fish.transform.parent);
        Assert.True(Vector3.Distance(spawn, fish.transform.localPosition) < 1);
        Assert.True(fish.GetComponent<ObjectMovementScript>().enabled);
        Assert.Equal(2, GlobalVariables.fishIndexes[0]);

        // Pausing during a press cancels the hold: the fish is still under the tank and
        // isHoldingItem is false.
        Host.Press(fish.transform.position, fish);
        Host.Pause(true);
        Assert.Same(tank, fish.transform.parent);
        Assert.False(fish.GetComponent<FishDragScript>().isHoldingItem);

        // Dropped on the bin, the fish is destroyed and the kind 0 count falls from 2 to 1. That
        // leaves 3 children: two non-fish plus the other fish.
        DropOnBin(fish);
        Assert.True(fish == null);
        Assert.Equal(1, GlobalVariables.fishIndexes[0]);
        Assert.Equal(3, tank.childCount);
    }

    [Fact]
    public void TutorialLimitsButtonsUntilFishIsThrownAway()
    {
        // The flag is cleared so the tutorial runs. Its object and references are built by hand on
        // the loaded canvas, and fish button 0's click is wired to ButtonClicked.
        GlobalVariables.decoTutorialShown = false;
        Aquarium();
        var tutorial = Obj("DecorationTutorial", canvas, typeof(Animator), typeof(DecorationTutorial)).GetComponent<DecorationTutorial>();
        GameObject hand = Obj("Hand", tutorial.transform);
        tutorial.mainTank = tank;
        tutorial.fishContentHolder = fishButtons;
        tutorial.decoContentHolder = decoButtons;
        tutorial.fishScrollBar = Add<Scrollbar>("FishBar", canvas);
        tutorial.decoScrollBar = Add<Scrollbar>("DecoBar", canvas);
        tutorial.bucket = bin.transform;
        tutorial.handSpeed = 500;
        Button first = fishButtons.GetChild(0).GetComponent<Button>();
        first.onClick.AddListener(tutorial.ButtonClicked);
        Host.Run(1.5f);
        Assert.False(hand.activeSelf);

        // Before StartTutorial the hand is hidden. Afterwards only fish button 0 stays usable:
        // other fish buttons, deco buttons and the shop button are disabled, and the fish list's
        // ScrollRect stops scrolling.
        tutorial.StartTutorial();
        Assert.True(hand.activeSelf);
        Assert.True(first.interactable);
        Assert.False(fishButtons.GetChild(1).GetComponent<Button>().interactable);
        Assert.False(decoButtons.GetChild(0).GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Canvas/Footer/ShopButton").GetComponent<Button>().interactable);
        Assert.False(fishButtons.parent.parent.GetComponent<ScrollRect>().enabled);

        // Clicking button 0 disables it and spawns a fish, yet fishIndexes[0] stays 0, so the
        // tutorial fish is not counted. After 1.1 seconds the fish is still and the tutorial
        // object sits on it.
        first.onClick.Invoke();
        Assert.False(first.interactable);
        Assert.Equal(0, GlobalVariables.fishIndexes[0]);
        GameObject fish = Fish(2).gameObject;
        Host.Run(1.1f);
        Assert.False(fish.GetComponent<ObjectMovementScript>().enabled);
        Assert.Equal(fish.transform.position, tutorial.transform.position);

        // At handSpeed 500 the hand reaches the bin within 2 seconds. StopAnimateHand puts it back
        // on the fish.
        tutorial.StartAnimateHand();
        Host.Run(2);
        Assert.True(Vector3.Distance(tutorial.transform.position, bin.transform.position) <= 0.1f);
        tutorial.StopAnimateHand();
        Assert.Equal(fish.transform.position, tutorial.transform.position);

        // Throwing the fish away ends the tutorial. The flag is set, the hand hides, all 20 fish
        // buttons and the shop button work again, and the next click on button 1 is counted
        // normally.
        DropOnBin(fish);
        Assert.True(fish == null);
        Assert.True(GlobalVariables.decoTutorialShown);
        Assert.False(hand.activeSelf);
        Assert.All(Enumerable.Range(0, 20), i => Assert.True(fishButtons.GetChild(i).GetComponent<Button>().interactable));
        Assert.True(GameObject.Find("Canvas/Footer/ShopButton").GetComponent<Button>().interactable);
        Assert.Equal(0, GlobalVariables.fishIndexes[0]);
        fishButtons.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, GlobalVariables.fishIndexes[1]);

        // With decoTutorialShown now set, a second tutorial object is destroyed within one frame.
        var again = Obj("DecorationTutorial2", canvas, typeof(DecorationTutorial));
        Obj("Hand", again.transform);
        Host.Frame();
        Assert.True(again == null);
    }
}
