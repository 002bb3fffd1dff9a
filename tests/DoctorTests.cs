/*
 * Tests the doctor mini-game on a scene built in code. Doctor wires a DoctorLevelManager to a
 * canvas, five patients, lockable button holders from Holder, 14 injuries and 15 items, plus a
 * tutorial hand. Only items 0 to 2 get treatment components, matching the three items patient 1
 * needs. The tests call manager methods or drag items with Hold and the host's press, point and
 * release. They then check which children are active, the used-item count and the hint hand's
 * position.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class DoctorTests : GameTest
{
    DoctorLevelManager doctor;
    Transform items, injuries, patients, patientButtons, hammers, plasters;
    DoctorTutorial tutorial;
    GameObject hand;

    /// <summary>
    /// The doctor scene: five patients with their select buttons and locks, three pop-up tool
    /// holders, 14 injuries and 15 items. Patient 1's items: 0 a mini-game item held over injury 0
    /// once item 1 is done, 1 held over injury 1, 2 a plaster for injury 2.
    /// </summary>
    void Doctor()
    {
        Transform canvas = Add<MenuManager>("Canvas").transform;
        doctor = Add<DoctorLevelManager>("DoctorLevelManager");
        doctor.menuManager = canvas.GetComponent<MenuManager>();
        doctor.mermaidHolder = Mermaid();
        // Three used items are needed before the done button shows, matching the three treatment
        // items set up for patient 1.
        doctor.itemsRequired = 3;
        doctor.doneButton = Obj("DoneButton", canvas);
        doctor.successParticleHolder = Obj("Success", canvas);
        doctor.doneButton.SetActive(false);
        doctor.successParticleHolder.SetActive(false);
        patients = doctor.patientHolder = Obj("Patients", canvas).transform;
        for (int i = 0; i < 5; i++) Obj("Body", Obj("Patient" + i, patients).transform, typeof(Animator));
        // The patient holder has no title child, so button i is child i. The tool holders start
        // with one title, so button i is child i + 1: hammer lock index 2 is hammers.GetChild(3).
        patientButtons = doctor.charSelectHolder = Holder("CharSelect", 5, 0);
        hammers = doctor.hammersHolder = Holder("Hammers", 6, 1);
        doctor.thermometersHolder = Holder("Thermometers", 6, 1);
        plasters = doctor.plastersHolder = Holder("Plasters", 6, 1);
        injuries = doctor.injuriesHolder = Obj("Injuries", canvas).transform;
        for (int i = 0; i < 14; i++)
        {
            // Injuries sit at x 200 and items at x -300, each 150 apart in y, so every item and
            // injury has its own collider position.
            At(Obj("Injury" + i, injuries, typeof(Collider2D)), 200, 150 * i, 50);
            // Each injury has a hidden Plaster child; the taping test expects it to show when the
            // injury is taped.
            Obj("Plaster", injuries.GetChild(i)).SetActive(false);
        }
        items = doctor.innerItemsHolder = Obj("Items", canvas).transform;
        for (int i = 0; i < 15; i++) At(Obj("Item" + i, items, typeof(Collider2D), typeof(ItemDragScript), typeof(Animator)), -300, 150 * i, 50);
        // DoneMark is child 15 after the fifteen items. It stays active when every item is hidden.
        Obj("DoneMark", items);

        // Item 0 treats injury 0 only once item 1 is done, and only after its ClickItem graphics
        // have been swapped. The test shows that neither condition is enough alone.
        var first = items.GetChild(0).gameObject.AddComponent<HoldItemOverItem>();
        var click = items.GetChild(0).gameObject.AddComponent<ClickItem>();
        click.actualItemGraphics = Obj("Actual", click.transform, typeof(Animator));
        click.miniGameNotPlayedGraphics = Obj("NotPlayed", click.transform, typeof(Animator));
        first.anim = click.miniGameNotPlayedGraphics.GetComponent<Animator>();
        first.injuries.Add(injuries.GetChild(0).gameObject);
        first.itemNeedsToBeDoneBeforeThisOne = true;
        first.itemThatNeedToBeDone = items.GetChild(1).gameObject;
        var second = items.GetChild(1).gameObject.AddComponent<HoldItemOverItem>();
        second.anim = second.GetComponent<Animator>();
        second.injuries.Add(injuries.GetChild(1).gameObject);
        items.GetChild(2).gameObject.AddComponent<TapingItem>().injuries.Add(injuries.GetChild(2).gameObject);

        tutorial = Obj("DoctorTutorial", canvas, typeof(Animator), typeof(DoctorTutorial)).GetComponent<DoctorTutorial>();
        hand = Obj("Hand", tutorial.transform);
        tutorial.itemsHolder = items;
        tutorial.target = At(Obj("Target"), 0, 500).transform;
    }

    /// <summary>count lockable buttons (each with an icon and a lock) after first plain children.</summary>
    Transform Holder(string name, int count, int first)
    {
        // Each button gets an Icon at child 0 and a hidden lock at child 1. The asserts read the
        // lock's child 1 or 2 for lock type 1 or 2.
        var holder = Obj(name).transform;
        for (int i = 0; i < first; i++) Obj("Title", holder);
        for (int i = 0; i < count; i++)
        {
            var button = Obj("Button" + i, holder, typeof(Button));
            Obj("Icon", button.transform);
            Lock("Lock", button.transform).gameObject.SetActive(false);
        }
        return holder;
    }

    GameObject Item(int i) => items.GetChild(i).gameObject;

    /// <summary>Presses an item, holds it over a point for a while and lets go.</summary>
    void Hold(int item, Vector2 over, float seconds)
    {
        // The extra second after release gives the item time to return or the injury time to
        // disappear before the caller checks.
        Host.Press(Item(item).transform.position, Item(item));
        Host.Point(over);
        Host.Run(seconds);
        Host.Release(over, Item(item));
        Host.Run(1);
    }

    [Fact]
    public void PatientSetUpShowsItsSetAndLocksFollowTables()
    {
        // Patient 1 gets a type 1 lock and patient 2 a type 2 lock. Hammer 2 is type 1 and plaster
        // 5 is type 2; the thermometer table is all unlocked.
        GlobalVariables.unlockAll = false;
        GlobalVariables.LOCK_doctorPatients = new[] { 0, 1, 2, 0, 0 };
        GlobalVariables.LOCK_doctorPopUp0 = new[] { 0, 0, 1, 0, 0, 0 };
        GlobalVariables.LOCK_doctorPopUp1 = new int[6];
        GlobalVariables.LOCK_doctorPopUp2 = new[] { 0, 0, 0, 0, 0, 2 };
        Doctor();
        Host.Frame();

        Assert.True(patientButtons.GetChild(1).GetChild(1).GetChild(1).gameObject.activeSelf);
        Assert.True(patientButtons.GetChild(2).GetChild(1).GetChild(2).gameObject.activeSelf);
        Assert.False(patientButtons.GetChild(1).GetComponent<Button>().interactable);
        Assert.True(patientButtons.GetChild(0).GetComponent<Button>().interactable);
        Assert.False(hammers.GetChild(3).GetComponent<Button>().interactable);
        Assert.False(plasters.GetChild(6).GetComponent<Button>().interactable);
        // Before a patient is chosen, DoneMark is the only active child under items.
        Assert.Equal(new[] { "DoneMark" }, items.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

        // PatientSetUp is 1-based. For n = 2 it shows patient 1, injuries 3 to 5 and items 3 to 5,
        // that is 3 * (n - 1) onward, along with DoneMark. It takes the character animator from
        // that patient's Body.
        doctor.PatientSetUp(2);
        Assert.Equal(new[] { 1 }, Shown(patients));
        Assert.Equal(new[] { 3, 4, 5 }, Shown(injuries));
        Assert.Equal(new[] { 3, 4, 5, 15 }, Shown(items));
        Assert.Same(patients.GetChild(1).GetChild(0).GetComponent<Animator>(), doctor.characterAnimator);

        doctor.DeactivateInnerItemsDragging();
        Assert.False(Item(4).GetComponent<ItemDragScript>().enabled);
        doctor.ActivateInnerItemsDragging();
        Assert.True(Item(4).GetComponent<ItemDragScript>().enabled);

        // UnlockAllItems makes the locked patient and tool buttons interactable and hides their
        // lock objects.
        doctor.UnlockAllItems();
        Assert.True(patientButtons.GetChild(1).GetComponent<Button>().interactable);
        Assert.True(patientButtons.GetChild(2).GetComponent<Button>().interactable);
        Assert.False(patientButtons.GetChild(2).GetChild(1).gameObject.activeSelf);
        Assert.True(hammers.GetChild(3).GetComponent<Button>().interactable);
        Assert.True(plasters.GetChild(6).GetComponent<Button>().interactable);

        // An index with no patient logs "does not exist" and leaves the earlier set-up showing.
        Assert.Contains("does not exist", Log(() => doctor.PatientSetUp(9)));
        Assert.Equal(new[] { 1 }, Shown(patients));
    }

    /// <summary>
    /// Indexes of the holder's active children, in ascending order.
    /// </summary>
    static int[] Shown(Transform holder) => Enumerable.Range(0, holder.childCount).Where(i => holder.GetChild(i).gameObject.activeSelf).ToArray();

    [Fact]
    public void ItemsTreatInjuriesUntilDoneButtonShows()
    {
        Doctor();
        Host.Frame();
        doctor.PatientSetUp(1);
        Host.Frame();
        GameObject[] injury = Enumerable.Range(0, 3).Select(i => injuries.GetChild(i).gameObject).ToArray();
        Vector3 start = Item(0).transform.position;

        // Held over injury 0 for 3 seconds, item 0 fails while item 1 is unfinished and snaps back
        // to its start. It fails the same way after the graphics swap.
        Hold(0, injury[0].transform.position, 3);
        Assert.True(injury[0].activeSelf);
        Assert.Equal(start, Item(0).transform.position);

        Item(0).GetComponent<ClickItem>().SwapGraphicsWhenMiniGameIsCompleted();
        Hold(0, injury[0].transform.position, 3);
        Assert.True(injury[0].activeSelf);
        Assert.Equal(start, Item(0).transform.position);

        // Item 1 held for 2.5 seconds removes injury 1 and counts one used item.
        Hold(1, injury[1].transform.position, 2.5f);
        Assert.False(injury[1].activeSelf);
        Assert.Equal(1, doctor.itemsUsedCounter);

        // Now item 0 works. After a second of hovering, its first child's animator has IsHolding
        // set, and by 2.5 seconds the injury is gone. Two used items still leave the done button
        // hidden.
        Host.Press(start, Item(0));
        Host.Point(injury[0].transform.position);
        Host.Run(1);
        Assert.True(Item(0).transform.GetChild(0).GetComponent<Animator>().GetBool("IsHolding"));
        Host.Run(1.5f);
        Host.Release(injury[0].transform.position, Item(0));
        Assert.False(injury[0].activeSelf);
        Assert.False(doctor.doneButton.activeSelf);

        // The taping item acts on contact. Within 0.1 s injury 2's plaster shows, the count
        // reaches 3, and the done button and success particles appear.
        Host.Press(Item(2).transform.position, Item(2));
        Host.Point(injury[2].transform.position);
        Host.Run(0.1f);
        Assert.True(injury[2].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(3, doctor.itemsUsedCounter);
        Assert.True(doctor.CheckIfAllItemsUsed());
        Assert.True(doctor.doneButton.activeSelf);
        Assert.True(doctor.successParticleHolder.activeSelf);

        var thermometer = Add<AnimEvents>("Thermometer");
        thermometer.thermometerText = Add<Text>("Value");
        // The expected text uses the current culture's formatting through ToString, so the assert
        // holds whatever decimal separator the culture uses.
        thermometer.AddValueToThemometer();
        Assert.Equal(35.7.ToString(), thermometer.thermometerText.text);
    }

    [Fact]
    public void HintHandPointsAtFirstUnfinishedItemOrItsPrerequisite()
    {
        Doctor();
        Host.Frame();
        doctor.PatientSetUp(1);
        Host.Run(2);
        // A press held through the idle time keeps the hint hand hidden.
        Host.Press(Vector2.zero);
        Host.Run(3);
        Assert.False(hand.activeSelf);

        Host.Release(Vector2.zero);
        // After release and 3.8 idle seconds the hint appears on item 1, because item 0 waits on
        // it.
        Host.Run(3.8f);
        Assert.True(hand.activeSelf);
        Assert.Equal(Item(1).transform.position, tutorial.transform.position);

        // The hand reaches target within 1.2 s. A press hides it and returns it to the item it
        // hinted.
        tutorial.StartAnimateHand();
        Host.Run(1.2f);
        Assert.True(Vector3.Distance(tutorial.transform.position, tutorial.target.position) <= 0.1f);
        Host.Press(Vector2.zero);
        Host.Frame();
        Assert.False(hand.activeSelf);
        Assert.Equal(Item(1).transform.position, tutorial.transform.position);

        // With injury 1 gone, the next hint moves to item 0.
        injuries.GetChild(1).gameObject.SetActive(false);
        Host.Release(Vector2.zero);
        Host.Run(3.8f);
        Assert.Equal(Item(0).transform.position, tutorial.transform.position);

        // With injuries 0 and 1 gone and injury 2's plaster shown, every item is finished and no
        // hint appears.
        injuries.GetChild(0).gameObject.SetActive(false);
        injuries.GetChild(2).GetChild(0).gameObject.SetActive(true);
        Host.Press(Vector2.zero);
        Host.Frame();
        Host.Release(Vector2.zero);
        Host.Run(4);
        Assert.False(hand.activeSelf);
    }
}
