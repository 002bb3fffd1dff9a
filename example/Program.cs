/*
 * Plays one session as a list of host steps. It registers a scene-loaded callback that builds each
 * scene's objects, then creates the first scene's objects and steps frames. After that it clicks
 * buttons and drags a fish onto the trash bin, printing GlobalVariables' fish and decoration
 * indexes after each step, and returns 0 once all steps have run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part with the engine stand-in: from the first scene to the aquarium. It builds
/// objects, runs frames and sends the taps and drags a player would; the scripts do the rest.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set only by the sceneLoaded callback when Decoration loads; every step after the Run(2)
    /// below reads it, so those steps depend on that load having happened by then.
    /// </summary>
    static DecorationManager manager;

    public static int Main()
    {
        SceneManager.sceneLoaded = name =>
        {
            Console.WriteLine("Scene loaded: " + name);
            if (name == "LoadingScene") Scene.Obj("LoadingPanel", null, typeof(LoadingScene));
            if (name == "Decoration") manager = Scene.Decoration();
        };

        Scene.Obj("GlobalVariables", null, typeof(GlobalVariables));
        Scene.Sounds();
        Scene.Obj("Intro", null, typeof(IntroLoading)).GetComponent<IntroLoading>().LoadSpashScreen();
        Host.Frame();

        // LoadScene only marks LoadingScene as pending, and the load happens at the end of a
        // frame. LoadingScene then loads Decoration, so Run(2), which is 100 frames, leaves time
        // for both loads.
        Scene.Obj("Canvas", null, typeof(MenuManager)).GetComponent<MenuManager>().LoadScene("Decoration");
        Host.Run(2);
        Print("Tank restored");

        // Child 0 is wired to InstantiateFishPrefab(0), so each click below spawns fish 0.
        Transform fishButton = manager.fishButtonsHolder.GetChild(0);
        fishButton.GetComponent<Button>().onClick.Invoke();
        Host.Frame();
        Print("Fish added");
        fishButton.GetComponent<Button>().onClick.Invoke();
        Host.Frame();
        Print("Fish added");

        // Child 9 is wired to SetDeco(9).
        manager.decosButtonsHolder.GetChild(9).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
        Print("Decoration set");

        // The tank's last child is taken to be the fish just spawned, since spawned fish come
        // after Decos and Sand.
        GameObject fish = manager.fishParent.GetChild(manager.fishParent.childCount - 1).gameObject;
        Vector3 bin = GameObject.Find("Canvas/Footer/TrashBin").transform.position;
        // The press goes straight to the fish object; the pointer then sits over the bin for 25
        // frames before the release there.
        Host.Press(fish.transform.position, fish);
        Host.Point(bin);
        Host.Run(0.5f);
        Host.Release(bin, fish);
        Host.Frame();
        Print("Fish dropped on the trash bin");
        return 0;
    }

    static void Print(string step)
    {
        // The fish figure is the sum of fishIndexes, so entries 2,1,0 print "fish 3"; both index
        // arrays follow, comma-joined.
        Console.WriteLine(step + ": fish " + GlobalVariables.fishIndexes.Sum() + " (fishIndexes " + string.Join(",", GlobalVariables.fishIndexes) +
            "), decoIndexes " + string.Join(",", GlobalVariables.decoIndexes));
    }
}
