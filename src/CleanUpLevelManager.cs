/*
 * Runs a cleanup minigame in phases by counting completed actions per tool and moving the tools
 * animator to the next phase once a phase's tasks are done. Start takes the garbage, oil, scan and
 * net totals from each tool's target list and leaves only the first net cuttable. Garbage and oil
 * share one phase, and scanning and nets share another. In each pair, whichever counter finishes
 * second calls NextPhase. Solving the puzzle brings in the feeder, and feeding enough fish shows
 * the done button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CleanUpLevelManager : MonoBehaviour {

    public Animator toolsAnimator;
    public Button puzzleExit;
    public GameObject puzzleOnScene;
    public GameObject doneButton;
    public GameObject feaderProgressHolder;
    

    public MermaidHolder mermaidHolder;

    [Header ("Counters")]
    public int totalPhases;

    public int garbage;
    public int oilStains;
    public int objectsToScan;
    public int netsToCut;
    public int puzzlePiecesToSolve;
    public int fishesToFeed;
    

    [Header("Tools")]

    public TrashCleanUp picker;
    public OilCleanUp vac;
    public Rentgen rentgen;
    public Scissors scissors;
    public Button puzzle;
    public Feader feader;


    [Header("Fishes in net")]
    public ObjectMovementScript[] fishesInNet;

    /// <summary>
    /// Sent to the "Phase" animator integer only while it is below totalPhases; with totalPhases 4,
    /// the last value set is 3.
    /// </summary>
    private int currentPhase = 0;

    private int garbageTossed = 0;
    private int oilStainsCleaned = 0;
    private int objectsScanned = 0;
    private int netsCut = 0;
    private int puzzlePieces = 0;
    private int fishesFed = 0;
    
    public float nextPhaseDelay = 0.5f;

    private MenuManager canvas;
    private Collider2D[] nets;
    private Transform objectsToScanHolder;
    private Animator netsAnimator;
    
    public static Collider2D scannedObjectColl;

    // Use this for initialization
    void Start ()
    {
        mermaidHolder.ShowMermaid(1f);
        canvas = GameObject.Find("Canvas").GetComponent<MenuManager>();
        // Sized from the scissors targets; at least one target is required because nets[0] is used
        // below.
        nets = new Collider2D[scissors.targets.Count];
        objectsToScanHolder = GameObject.Find("Canvas/ObjToScanHolder").transform;
        netsAnimator = GameObject.Find("Canvas/NetHolder").GetComponent<Animator>();
        feaderProgressHolder.SetActive(false);

        garbage = picker.targets.Count;
        oilStains = vac.targets.Count;
        objectsToScan = rentgen.targets.Count;
        netsToCut = scissors.targets.Count;
        // Nets are cut in list order, so every collider starts disabled and only the first is
        // turned on; EnableNextNet moves the enabled one forward.
        for (int i = 0; i < scissors.targets.Count; i++)
        {
            nets[i] = scissors.targets[i].GetComponent<Collider2D>();
            nets[i].enabled = false;
        }
        nets[0].enabled = true;

        for (int j = 0; j < objectsToScanHolder.childCount; j++)
        {
            objectsToScanHolder.GetChild(j).GetChild(0).GetComponent<Animator>().SetBool("IsHolding", true);
        }

    }
    public void TossGarbage()
    {
       
        garbageTossed++;
        // The oil check here matches the garbage check in OilStainCleaned, so the shared phase
        // advances from whichever task ends last.
        if (garbageTossed >= garbage)
        {
            picker.Invoke("FinishItem", 0.5f);
            
            if (oilStainsCleaned >= oilStains)
            {
                Invoke("NextPhase", nextPhaseDelay);
            }
        }
    }
    public void OilStainCleaned()
    {
        oilStainsCleaned++;
        if (oilStainsCleaned >= oilStains)
        {
            vac.FinishItem();
            if(garbageTossed >= garbage)
            {
                Invoke("NextPhase", nextPhaseDelay);
            }
        }
    }
    public void ScannedObjectCleaned()
    {
        objectsScanned++;
        // Pairs with the same check in NetCut, so either the last scan or the last cut can finish
        // this phase.
        if (objectsScanned >= objectsToScan && netsCut >= netsToCut)
        {
            Invoke("NextPhase", nextPhaseDelay);
        }
    }
    public void NetCut()
    {
        Debug.Log("NetCut");
        // netsCut is read before the increment, so the first cut plays "CutNet_0" and releases
        // fishesInNet[0]; fishesInNet needs at least netsToCut entries.
        netsAnimator.Play("CutNet_" + netsCut, 0, 0);
        fishesInNet[netsCut].enabled = true;
        fishesInNet[netsCut].InitializeMovement(Random.Range(0f, 0.5f), 15, 0, 0, false, true);
        nets[netsCut].transform.GetChild(1).gameObject.SetActive(false);
        netsCut++;
        if (netsCut >= netsToCut)
        {
            scissors.Invoke("FinishItem", 0.5f);
            if (objectsScanned >= objectsToScan)
            {
                Invoke("NextPhase", nextPhaseDelay);
            }
        }
        else
        {
            // EnableNextNet runs after the increment, so it disables the net just cut (netsCut -
            // 1) and enables the one at netsCut.
            Invoke("EnableNextNet", 0.5f);
        }   
    }
    public void PuzzlePiece()
    {
        puzzlePieces++;
        Debug.Log("PuzzlePiece" + puzzlePieces);
        if (puzzlePieces >= puzzlePiecesToSolve)
        {
            puzzle.enabled = false;
            puzzleExit.enabled = false;

            feader.gameObject.SetActive(true);

            // ClosePuzzle turns puzzleExit back on before invoking its onClick, so the exit
            // handlers run after the 0.8 second delay.
            Invoke("ClosePuzzle",0.8f);
        }
    }
    public void FishesFed()
    {
        fishesFed++;
        if (fishesFed >= fishesToFeed)
        {
            feader.FinishItem();
            doneButton.SetActive(true);
            feaderProgressHolder.SetActive(false);
        }
    }
    
    void Update()
    {
        // Space calls NextPhase directly and bypasses every counter.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            NextPhase();
        }
    }
    public void NextPhase()
    {
        Debug.Log("Next Phase");
        currentPhase++;
        if (currentPhase < totalPhases)
            toolsAnimator.SetInteger("Phase", currentPhase);
    }
    public void EnableRentgen()
    {
        Debug.Log("RentgenEnabled");
        // Scissors become draggable only while nets remain; the rentgen is shown fully opaque and
        // is finished at once if nothing is left to scan.
        if(netsCut < netsToCut)
            scissors.isDragable = true;
        rentgen.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        if(objectsScanned < objectsToScan)
            rentgen.isDragable = true;
        else
            rentgen.FinishItem();
    }
    void EnableNextNet()
    {
        nets[netsCut - 1].enabled = false;
        nets[netsCut].enabled = true;
        // If the scissors are being dragged during the switch, the new net shows its second child,
        // the same child NetCut hides after a cut.
        if(scissors.isDragging)
            nets[netsCut].transform.GetChild(1).gameObject.SetActive(true);
    }
    void ClosePuzzle()
    {
        puzzleExit.enabled = true;
        puzzleExit.onClick.Invoke();
        puzzleOnScene.SetActive(true);
        puzzle.gameObject.SetActive(false);
        feaderProgressHolder.SetActive(true);
    }
}
