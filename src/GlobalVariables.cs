using UnityEngine;

public class GlobalVariables : MonoBehaviour {
	public static string applicationID;
	public static string sceneToLoad;
	public static string[] removeAdsItem;
	public static string[] unlockAllItem;
	public static string[] specialOfferItem;
	public static bool sceneLoading;

	public static bool removeAds = true;
	public static bool unlockAll = true;
	public static bool decoTutorialShown = true;

	//Global Variables

	//Fish Indexes 
	//0 = red j
	//1 = red s
	//2 = purple j
	//3 = green b
	//4 = purple s
	//5 = orange w
	//6 = cyanc
	//7 = yellow b
	//8 = yellow j
	//9 = purple c
	//10 = cyan g
	//11 = red w
	//12 = green p
	//13 = groucho
	//14 = orange px
	//15 = yellow c
	//16 = orange s
	//17 = orange py
	//18 = yellow a
	//19 = shellfish
	public static int[] fishIndexes;

	//Deco Indexes
	//0 = back
	//1 = large
	//2 = med
	//3 = static
	//4 = small
	public static int[] decoIndexes;

	//DressUp
	//0 = tiaras
	//1 = hairs
	//2 = earrings
	//3 = necklaces
	//4 = swimsuits
	//5 = tails
	public static int currentHair = 5;
	public static int currentTail = 4;
	public static int currentTiara;
	public static int currentEarrings;
	public static int currentNecklace;
	public static int currentSwimsuit;

	//In game lock and key indexes


	//LOCKS
	//only apply to non included on shop stuff 

	///UNLOCK ALL DOES RELOCK DRESS UP IF IT WAS BEFORE

	//DECO
	//fish 0 to 19
	public static int[] LOCK_decorationFishes;
	//deco scene 0 to 4
	public static int[] LOCK_decorationDecos;

	//-----------------------------------------
	//DOCTOR
	//single value 1 is unlocked 0 is locked? 0 is default

	//patients initial 0 unlockAll = 1
	//popUps initial 0 unlockAll = all 1s
	public static int[] LOCK_doctorPatients;
	public static int[] LOCK_doctorPopUp0;
	public static int[] LOCK_doctorPopUp1;
	public static int[] LOCK_doctorPopUp2;

	//-----------------------------------------
	//-----------------------------------------
	//DRESS UP
	//for the locks, 1 is locked, 0 is unlocked? default is 0
	//apply to all scenes
	// 0 to 3 colors; 4 magical 9; 10 to 15
	//inital 0 unlocked
	//item dex , unlocked bool
	public static int[] LOCK_dressUpTiaras;
	//hair color index , is the key
	//inital 5 unlocked
	public static int[] LOCK_dressUpHairs;
	//inital 0 unlocked
	public static int[] LOCK_dressUpEarrings;
	//inital 0 unlockd
	public static int[] LOCK_dressUpNecklaces;
	//inital 3 unlockd
	public static int[] LOCK_dressUpSwimsuits;


	//4 to appear on dressup initial 5 unlocked
	//tails 0 to 4
	public static int[] LOCK_dressUpTails;



	//---------------------------------------
	//current level in level controller, for checking current bal
	public static int levelIndex;



	//OBJECTIVE MANAGER

	public static bool paused;



	//DevMenu CHANGES
	public void DisableLog(){
		Debug.logger.logEnabled = false;
	}

	//Load and save game

	string decorationFullString = "01100101011101100101#01110101011001110110";
	string doctorFullString = "01101#000111#000111#000111";
	string dressUpFullString = "0110110#010110#010011#01101110#011011010101#01010";
	string dressUpClothesString = "0#5#0#0#0#4";

	private void Awake () {
		// Keeps this object alive across scene loads so OnApplicationPause keeps firing.
		DontDestroyOnLoad (gameObject);
		applicationID = "com.Test.Package.Name";
		// One slot per fish index 0-19.
		fishIndexes = new int[20];
		// One slot per deco index 0-4, each starting at -1.
		decoIndexes = new int[] {-1, -1, -1, -1, -1};
		
		// unlockAll starts true, so unless it is changed before Awake runs, these loads are
		// skipped and the LOCK arrays are left null by this method.
		if (unlockAll == false) {
			LoadDecorationString ();
			LoadDoctorString ();
			LoadDressUpString ();
		}
		// The outfit is not a lock, so it loads whatever unlockAll is.
		LoadDressUpClothesString ();
	}

	#region LOGIC FOR SAVE AND LOAD
	
	void OnApplicationPause (bool p) {
		Debug.Log ("OnApplicationPause " +p);
		// Saves only when pausing, not on resume, and only the outfit, and only while the
		// "DressUp" scene is loaded.
		if (p){	
			if (Application.loadedLevelName == "DressUp")
				SaveDressUpClothesString ();
			
			Debug.Log ("All strings saved");
		}
	}
	
	/// <summary>
	/// Each flag is written with ToString and no separator. Flags must stay 0-9 so the
	/// one-character-per-slot load lines up, e.g. {0,1,1} becomes "011".
	/// </summary>
	void SaveDecorationString () {
		decorationFullString = string.Empty;

		for (int i = 0; i < LOCK_decorationFishes.Length; i ++) {
			decorationFullString += LOCK_decorationFishes [i].ToString ();		
		}
		decorationFullString += "#";
		
		for (int i = 0; i < LOCK_decorationDecos.Length; i ++) {
			decorationFullString += LOCK_decorationDecos [i].ToString ();		
		}
		
		PlayerPrefs.SetString ("DecorationLockString", decorationFullString);
		// Writes to storage now rather than waiting for a normal quit.
		PlayerPrefs.Save ();
	}

	void SaveDoctorString () {
		
		doctorFullString = string.Empty;
		
		for (int i = 0; i < LOCK_doctorPatients.Length; i ++) {
			doctorFullString += LOCK_doctorPatients [i].ToString ();		
		}
		doctorFullString += "#";
		
		for (int i = 0; i < LOCK_doctorPopUp0.Length; i ++) {
			doctorFullString += LOCK_doctorPopUp0 [i].ToString ();		
		}
		doctorFullString += "#";
		
		for (int i = 0; i < LOCK_doctorPopUp1.Length; i ++) {
			doctorFullString += LOCK_doctorPopUp1 [i].ToString ();		
		}
		doctorFullString += "#";
		
		for (int i = 0; i < LOCK_doctorPopUp2.Length; i ++) {
			doctorFullString += LOCK_doctorPopUp2 [i].ToString ();		
		}
		
		PlayerPrefs.SetString ("DoctorLockString", doctorFullString);
		PlayerPrefs.Save ();
	}
	
	void SaveDressUpString () {
		dressUpFullString = string.Empty;
		
		for (int i = 0; i < LOCK_dressUpTiaras.Length; i ++) {
			dressUpFullString += LOCK_dressUpTiaras [i].ToString ();		
		}
		dressUpFullString += "#";
		
		for (int i = 0; i < LOCK_dressUpHairs.Length; i ++) {
			dressUpFullString += LOCK_dressUpHairs [i].ToString ();		
		}
		dressUpFullString += "#";
		
		for (int i = 0; i < LOCK_dressUpEarrings.Length; i ++) {
			dressUpFullString += LOCK_dressUpEarrings [i].ToString ();		
		}
		dressUpFullString += "#";
		
		for (int i = 0; i < LOCK_dressUpNecklaces.Length; i ++) {
			dressUpFullString += LOCK_dressUpNecklaces [i].ToString ();		
		}
		dressUpFullString += "#";
		
		for (int i = 0; i < LOCK_dressUpSwimsuits.Length; i ++) {
			dressUpFullString += LOCK_dressUpSwimsuits [i].ToString ();		
		}
		dressUpFullString += "#";
		
		for (int i = 0; i < LOCK_dressUpTails.Length; i ++) {
			dressUpFullString += LOCK_dressUpTails [i].ToString ();		
		}
		
		PlayerPrefs.SetString ("DressUpLockString", dressUpFullString);
		PlayerPrefs.Save ();
	}
	
	void SaveDressUpClothesString () {
		
		// Fields are '#'-separated, so values may have several digits. The order must match
		// LoadDressUpClothesString. For example, hair 5 and tail 4 with the rest 0 gives
		// "0#5#0#0#0#4".
		dressUpClothesString = (currentTiara.ToString () + "#" + currentHair.ToString () + "#" + currentEarrings.ToString () + "#" + currentNecklace.ToString () + "#" + currentSwimsuit.ToString () + "#" + currentTail.ToString ());
		PlayerPrefs.SetString ("DressUpClothesString", dressUpClothesString);
		PlayerPrefs.Save ();
	}
	
	void LoadDecorationString () {
		// Without a saved key, the field's default string is parsed instead.
		if (PlayerPrefs.HasKey ("DecorationLockString")) {
			decorationFullString = PlayerPrefs.GetString ("DecorationLockString");
		}
		
		// Split must give two segments, or indexing [1] throws. Each array is sized by its
		// segment's length, so the default string gives 20 fish flags and 20 deco flags.
		tempStrings = decorationFullString.Split ('#');
		
		tempCharArray = tempStrings [0].ToCharArray ();
		LOCK_decorationFishes = new int[tempCharArray.Length];
		FillIntAray (LOCK_decorationFishes);
		
		
		// tempCharArray must be reassigned before each new array is sized and filled. Otherwise
		// the previous segment's characters would be written.
		tempCharArray = tempStrings [1].ToCharArray ();
		LOCK_decorationDecos = new int[tempCharArray.Length];
		FillIntAray (LOCK_decorationDecos);
		
		
	}
	
	void LoadDoctorString () {
		if (PlayerPrefs.HasKey ("DoctorLockString")) {
			doctorFullString = PlayerPrefs.GetString ("DoctorLockString");
		}
		
		// Four segments are expected. The default gives 5 patient flags and three popup arrays of
		// 6 flags each.
		tempStrings = doctorFullString.Split ('#');
		
		tempCharArray = tempStrings [0].ToCharArray ();
		LOCK_doctorPatients = new int[tempCharArray.Length];
		FillIntAray (LOCK_doctorPatients);
		
		tempCharArray = tempStrings [1].ToCharArray ();
		LOCK_doctorPopUp0 = new int[tempCharArray.Length];
		FillIntAray (LOCK_doctorPopUp0);
		
		tempCharArray = tempStrings [2].ToCharArray ();
		LOCK_doctorPopUp1 = new int[tempCharArray.Length];
		FillIntAray (LOCK_doctorPopUp1);
		
		tempCharArray = tempStrings [3].ToCharArray ();
		LOCK_doctorPopUp2 = new int[tempCharArray.Length];
		FillIntAray (LOCK_doctorPopUp2);
		
	}
	
	void LoadDressUpString () {
		if (PlayerPrefs.HasKey ("DressUpLockString")) {
			dressUpFullString = PlayerPrefs.GetString ("DressUpLockString");
		}
		
		// Six segments are expected in the order tiaras, hairs, earrings, necklaces, swimsuits,
		// tails. The default gives lengths 7, 6, 6, 8, 12, 5.
		tempStrings = dressUpFullString.Split ('#');
		
		tempCharArray = tempStrings [0].ToCharArray ();
		LOCK_dressUpTiaras = new int[tempCharArray.Length];
		FillIntAray (LOCK_dressUpTiaras);
		
		tempCharArray = tempStrings [1].ToCharArray ();
		LOCK_dressUpHairs = new int[tempCharArray.Length];
		FillIntAray (LOCK_dressUpHairs);
		
		tempCharArray = tempStrings [2].ToCharArray ();
		LOCK_dressUpEarrings = new int[tempCharArray.Length];
		FillIntAray (LOCK_dressUpEarrings);
		
		tempCharArray = tempStrings [3].ToCharArray ();
		LOCK_dressUpNecklaces = new int[tempCharArray.Length];
		FillIntAray (LOCK_dressUpNecklaces);
		
		tempCharArray = tempStrings [4].ToCharArray ();
		LOCK_dressUpSwimsuits = new int[tempCharArray.Length];
		FillIntAray (LOCK_dressUpSwimsuits);
		
		tempCharArray = tempStrings [5].ToCharArray ();
		LOCK_dressUpTails = new int[tempCharArray.Length];
		FillIntAray (LOCK_dressUpTails);
		
	}
	
	void LoadDressUpClothesString () {
		if (PlayerPrefs.HasKey ("DressUpClothesString")) {
			dressUpClothesString = PlayerPrefs.GetString ("DressUpClothesString");
		}
		
		// Needs six numeric fields. Fewer fields throw on indexing, and non-numeric text throws in
		// int.Parse.
		tempStrings = dressUpClothesString.Split ('#');
		currentTiara = int.Parse (tempStrings [0]);
		currentHair = int.Parse (tempStrings [1]);
		currentEarrings = int.Parse (tempStrings [2]);
		currentNecklace = int.Parse (tempStrings [3]);
		currentSwimsuit = int.Parse (tempStrings [4]);
		currentTail = int.Parse (tempStrings [5]);
		
	}
	
	/// <summary>
	/// Parses tempCharArray, which the caller must set just before, one character per slot.
	/// intArray must be at least that long. Each character must be a digit 0-9, otherwise int.Parse
	/// throws.
	/// </summary>
	void FillIntAray (int[] intArray) {
		for (int i = 0; i < tempCharArray.Length; i ++) {
			intArray [i] = int.Parse (tempCharArray [i].ToString ());
		}
	}
	
	
	
	/// <summary>
	/// Shared scratch for the load methods. Each load overwrites it, so the set-then-fill steps
	/// must not interleave.
	/// </summary>
	static char[] tempCharArray;
	static string[] tempStrings;

	#endregion
	
}
