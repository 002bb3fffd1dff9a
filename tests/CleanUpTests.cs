/*
 * Sets up the Cleaning scene's clean-up level and checks that the Animator integer "Phase"
 * advances as the tool tasks finish. CleanUp loads the level, builds the objects by hand and links
 * each tool to its targets and to the trash can animator that the picker, rentgen and swallowed
 * object share. Both tests start from it. The first test uses simulated drags and timed runs to go
 * through each tool in order. The second calls the manager's task methods directly to check that
 * paired tasks hold back the phase and that the nets open one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class CleanUpTests : GameTest
{
    CleanUpLevelManager manager;
    Transform canvas;
    GameObject trash, trashCan, stain, creature, popUpRentgen, piece, slot, feedingPlace;
    /// <summary>
    /// There are two nets, and the index of each one matches manager.fishesInNet, so cutting
    /// nets[i] is checked by looking at whether fishesInNet[i] is enabled.
    /// </summary>
    GameObject[] nets = new GameObject[2];

    /// <summary>
    /// Every tool gets a Collider2D, Image, Animator and Canvas plus its own DragableObject
    /// subtype, and all tools are passed the same -600 row. The subtype is returned so callers can
    /// set its fields directly.
    /// </summary>
    static T Tool<T>(string name, Transform parent, float x) where T : DragableObject =>
        At(Obj(name, parent, typeof(Collider2D), typeof(Image), typeof(Animator), typeof(Canvas), typeof(T)), x, -600, 20).GetComponent<T>();

    /// <summary>
    /// The children start inactive and are numbered from 0. The stain and net checks later look at
    /// GetChild(1), so those targets need at least two children, while the trash gets one.
    /// </summary>
    static GameObject Target(string name, Transform parent, float x, float y, int children)
    {
        var target = At(Obj(name, parent, typeof(Collider2D), typeof(Image)), x, y, 40);
        for (int i = 0; i < children; i++) Obj("Child" + i, target.transform).SetActive(false);
        return target;
    }

    /// <summary>
    /// The Cleaning scene with one target for each tool (one trash, one stain, one creature to scan,
    /// two nets), a one-piece puzzle and the feeding place; the scanner and scissors start undraggable.
    /// </summary>
    void CleanUp()
    {
        Application.LoadLevel("Cleaning");
        Host.Frame();
        canvas = Add<MenuManager>("Canvas").transform;
        manager = Add<CleanUpLevelManager>("CleanUpLevelManager");
        manager.mermaidHolder = Mermaid();
        manager.toolsAnimator = Add<Animator>("Tools");
        // Three phases, one puzzle piece and one fish keep the level short. The first test sees
        // Phase go 0, then 1, then 2.
        manager.totalPhases = 3;
        manager.puzzlePiecesToSolve = 1;
        manager.fishesToFeed = 1;
        manager.doneButton = Obj("DoneButton", canvas);
        // The done button starts hidden, so the last test step can treat its activation as proof
        // that feeding finished.
        manager.doneButton.SetActive(false);
        manager.feaderProgressHolder = Obj("FeaderProgress", canvas);
        trashCan = At(Obj("TrashCan", canvas, typeof(Collider2D), typeof(Animator)), 0, -400, 60);
        trashCan.GetComponent<Animator>().Play("NotShown");
        var trashImage = Add<Image>("TrashImage", canvas);

        var picker = manager.picker = Tool<TrashCleanUp>("Picker", canvas, -600);
        picker.dragPoint = picker.transform;
        picker.pinPoint = Obj("Pin", picker.transform).transform;
        picker.trashCanAnimator = trashCan.GetComponent<Animator>();
        picker.trashImage = trashImage;
        picker.targets.Add(trash = Target("Trash", canvas, -200, 300, 1));

        var vac = manager.vac = Tool<OilCleanUp>("Vac", canvas, -500);
        vac.dragPoint = vac.transform;
        vac.particleSys = Add<ParticleSystem>("VacParticles", vac.transform);
        vac.targets.Add(stain = Target("Stain", canvas, 200, 300, 2));
        // The stain starts with child 0 showing and child 1 hidden. After vacuuming, the test
        // expects child 1 to be active.
        stain.transform.GetChild(0).gameObject.SetActive(true);

        creature = Target("Creature", Obj("ObjToScanHolder", canvas).transform, -200, 0, 0);
        creature.AddComponent<ObjectMovementScript>().enabled = false;
        Obj("Body", creature.transform, typeof(Animator));
        Obj("Highlight", creature.transform).SetActive(false);
        var rentgen = manager.rentgen = Tool<Rentgen>("Rentgen", canvas, -400);
        // The rentgen and scissors start locked. The first test checks that dragging the scissors
        // early leaves them where they began.
        rentgen.isDragable = false;
        rentgen.dragPoint = rentgen.transform;
        rentgen.bones = Obj("Bones", rentgen.transform).transform;
        Obj("Swallowed", Obj("Bone", rentgen.bones).transform, typeof(Image));
        rentgen.trashCanAnimator = trashCan.GetComponent<Animator>();
        rentgen.targets.Add(creature);
        popUpRentgen = rentgen.popUpRentgen = PopUp("PopUpRentgen", canvas);
        var swallowed = rentgen.swallowed = At(Obj("Swallowed", popUpRentgen.transform, typeof(Image), typeof(Collider2D), typeof(Swallowed)), 300, 0, 20).GetComponent<Swallowed>();
        swallowed.trashCanAnimator = trashCan.GetComponent<Animator>();
        swallowed.trashImage = trashImage;
        swallowed.buttonExit = Add<Button>("Exit", popUpRentgen.transform);
        // PopUp must give the pop-up a Menu component, because its ResetObject is bound as the
        // exit listener here. Without a Menu, GetComponent returns null and binding the method
        // throws.
        swallowed.buttonExit.onClick.AddListener(popUpRentgen.GetComponent<Menu>().ResetObject);
        // The pop-up is hidden only after it has been wired, so ShowRentgenPopUp can later be seen
        // turning it on.
        popUpRentgen.SetActive(false);

        Obj("NetHolder", canvas, typeof(Animator));
        var scissors = manager.scissors = Tool<Scissors>("Scissors", Obj("Tools1", Obj("ToolsHolder", canvas).transform).transform, -300);
        scissors.isDragable = false;
        scissors.dragPoint = scissors.transform;
        manager.fishesInNet = new ObjectMovementScript[2];
        for (int i = 0; i < 2; i++)
        {
            scissors.targets.Add(nets[i] = Target("Net" + i, canvas, 200, -100 * i, 2));
            // The fish start disabled, so enabling one marks its net as cut.
            manager.fishesInNet[i] = Add<ObjectMovementScript>("NetFish" + i, canvas);
            manager.fishesInNet[i].enabled = false;
        }

        manager.puzzle = Add<Button>("PuzzleButton", canvas);
        manager.puzzleExit = Add<Button>("PuzzleExit", canvas);
        manager.puzzleOnScene = Obj("PuzzleOnScene", canvas);
        manager.puzzleOnScene.SetActive(false);
        piece = At(Obj("Piece1", canvas, typeof(Canvas), typeof(Animator), typeof(Collider2D), typeof(PuzzlePiece)), -600, 200, 30);
        // The piece and the slot share the name Piece1. The test then expects the piece to become
        // a child of the slot.
        slot = At(Obj("Piece1", canvas, typeof(Collider2D)), 600, 200, 30);

        var feader = manager.feader = Tool<Feader>("Feader", canvas, -200);
        Obj("Food", feader.transform, typeof(ParticleSystem));
        feader.dragPoint = feader.transform;
        feader.progressFill = Add<Image>("Fill", canvas);
        feader.feadingTime = 1;
        // With a one-second feadingTime, the feeder stays inactive until the puzzle piece is
        // placed, as the test asserts right after placing it.
        feader.gameObject.SetActive(false);
        feedingPlace = At(Obj("FeadingPlace", canvas, typeof(Collider2D)), 0, 300, 60);
        Host.Frame();
    }

    /// <summary>
    /// Reads the phase the manager has written to the tools animator. It stays 0 until both
    /// first-phase tasks finish.
    /// </summary>
    int Phase => manager.toolsAnimator.GetInteger("Phase");

    /// <summary>Drags a tool from where it is onto a target and stays there for the given time.</summary>
    static void DragTo(Component tool, GameObject target, float seconds)
    {
        Host.BeginDrag(tool.gameObject, tool.transform.position);
        Host.Drag(tool.gameObject, target.transform.position);
        Host.Run(seconds);
    }

    [Fact]
    public void EachToolDoesItsTaskAndPhasesAdvance()
    {
        CleanUp();
        Vector3 scissorsStart = manager.scissors.transform.position;
        DragTo(manager.scissors, nets[0], 0.1f);
        // The scissors are not yet draggable, so their position must not change after the drag.
        Assert.Equal(scissorsStart, manager.scissors.transform.position);
        Host.EndDrag(manager.scissors.gameObject, Vector2.zero);

        DragTo(manager.picker, trash, 0.1f);
        // While the picker holds the trash, the trash is parented to the picker.
        Assert.Same(manager.picker.transform, trash.transform.parent);
        Host.Drag(manager.picker.gameObject, trashCan.transform.position);
        Host.Run(0.1f);
        Host.EndDrag(manager.picker.gameObject, trashCan.transform.position);
        Host.Run(0.6f);
        Assert.False(trash.activeSelf);
        Assert.False(manager.picker.isDragable);
        // The trash is gone and the picker is locked, but Phase is still 0 because the oil stain
        // is not cleaned yet.
        Assert.Equal(0, Phase);

        // The vac is held over the stain for 2.6 seconds. After that, the stain's second child
        // shows and its collider is turned off. The phase reaches 1 0.6 seconds later.
        DragTo(manager.vac, stain, 2.6f);
        Assert.True(stain.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(stain.GetComponent<Collider2D>().enabled);
        Host.Run(0.6f);
        Assert.Equal(1, Phase);

        manager.EnableRentgen();
        DragTo(manager.rentgen, creature, 0.1f);
        Host.EndDrag(manager.rentgen.gameObject, creature.transform.position);
        Host.Run(1.5f);
        Assert.True(Playing(manager.rentgen.GetComponent<Animator>(), "Rentgen"));
        manager.rentgen.ShowRentgenPopUp();
        Assert.True(popUpRentgen.activeSelf);
        Host.Frame();
        // Dropping the swallowed object on the trash can closes the pop-up, turns off the
        // creature's collider and lets it move. Phase stays 1 because the nets are still uncut.
        DragTo(manager.rentgen.swallowed, trashCan, 0.1f);
        Assert.False(popUpRentgen.activeSelf);
        Assert.False(creature.GetComponent<Collider2D>().enabled);
        Assert.True(creature.GetComponent<ObjectMovementScript>().enabled);
        Assert.Equal(1, Phase);

        // Calling EnableRentgen again after the scan is cleaned leaves the rentgen undraggable.
        manager.EnableRentgen();
        Assert.False(manager.rentgen.isDragable);
        // Net 1 is not open yet, so 2.5 seconds on it frees no fish. Cutting net 0 for 2.2 seconds
        // and grabbing again frees fish 0, hides net 0's second child and enables net 1's
        // collider.
        DragTo(manager.scissors, nets[1], 2.5f);
        Assert.False(manager.fishesInNet[0].enabled);
        Host.Drag(manager.scissors.gameObject, nets[0].transform.position);
        Host.Run(2.2f);
        Host.EndDrag(manager.scissors.gameObject, Vector2.zero);
        Host.BeginDrag(manager.scissors.gameObject, scissorsStart);
        Host.Run(0.5f);
        Assert.True(manager.fishesInNet[0].enabled);
        Assert.False(nets[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.True(nets[1].GetComponent<Collider2D>().enabled);
        Host.Drag(manager.scissors.gameObject, nets[1].transform.position);
        Host.Run(2.7f);
        Assert.True(manager.fishesInNet[1].enabled);
        // Once the last net is cut, the scissors are back at their start and Phase becomes 2.
        Assert.Equal(scissorsStart, manager.scissors.transform.position);
        Assert.Equal(2, Phase);

        Host.BeginDrag(piece, piece.transform.position);
        Host.Drag(piece, slot.transform.position);
        // Placing the piece logs its name and activates the feeder. After 0.9 seconds, the puzzle
        // scene shows and the puzzle button is hidden.
        Assert.Contains("PuzzlePiece1", Log(() => Host.Frame()));
        Assert.Same(slot.transform, piece.transform.parent);
        Assert.True(manager.feader.gameObject.activeSelf);
        Host.Run(0.9f);
        Assert.True(manager.puzzleOnScene.activeSelf);
        Assert.False(manager.puzzle.gameObject.activeSelf);

        DragTo(manager.feader, feedingPlace, 0.1f);
        // The feeder is kept over the feeding place for sixty frames, and by then the fill must be
        // exactly 1.
        for (int i = 0; i < 60; i++)
        {
            Host.Drag(manager.feader.gameObject, feedingPlace.transform.position);
            Host.Frame();
        }
        Assert.Equal(1f, manager.feader.progressFill.fillAmount);
        Assert.True(manager.doneButton.activeSelf);
        Assert.False(manager.feaderProgressHolder.activeSelf);
        Assert.False(manager.feader.isDragable);
    }

    [Fact]
    public void PairedTasksMoveThePhaseOnlyWhenBothAreDoneAndNetsOpenInOrder()
    {
        CleanUp();
        // Cleaning the oil alone leaves Phase at 0 even after a second. Only the garbage toss
        // completes the pair and moves it to 1.
        manager.OilStainCleaned();
        Host.Run(1);
        Assert.Equal(0, Phase);
        manager.TossGarbage();
        Host.Run(0.6f);
        Assert.Equal(1, Phase);

        // Only the first net's collider starts enabled. Each NetCut moves the opening to the next
        // net.
        Assert.Equal(new[] { true, false }, new[] { nets[0].GetComponent<Collider2D>().enabled, nets[1].GetComponent<Collider2D>().enabled });
        manager.NetCut();
        Host.Run(0.6f);
        Assert.Equal(new[] { false, true }, new[] { nets[0].GetComponent<Collider2D>().enabled, nets[1].GetComponent<Collider2D>().enabled });
        manager.NetCut();
        Host.Run(1);
        // Both nets are cut but Phase stays 1 until the scanned object is also cleaned.
        Assert.Equal(1, Phase);
        manager.ScannedObjectCleaned();
        Host.Run(0.6f);
        Assert.Equal(2, Phase);
    }
}
