/*
 * Drives the dress-up screen by applying a chosen item to the character and switching which
 * category panel is shown. Each Change method takes an index from the category's scroll content
 * and looks up the asset at that index in an array of the CharacterSetUp component on this object.
 * It assigns that asset to the matching renderer, plays feedback (an animation and/or particle
 * bursts from two children) and records the index in GlobalVariables. The Show methods and
 * HideCurrentCategory share currentCategory (0 none, 1 tiara through 6 tail). Only the previously
 * open category is dimmed and sent "Depart" before the new one is highlighted and plays "Arive".
 */
using UnityEngine;
using UnityEngine.UI;
using Anima2D;

public class DressUpLogic : MonoBehaviour
{
	/// <summary>
	/// Hair and tail use Anima2D SpriteMeshInstance, so their Change methods assign spriteMesh. The
	/// other slots use SpriteRenderer and get a sprite.
	/// </summary>
	[System.Serializable]
	public struct CharacterStruct
	{
        public SpriteRenderer tiara;
        public SpriteMeshInstance hairFront;
        public SpriteMeshInstance hairBack;
        public SpriteRenderer earringsLeft;
        public SpriteRenderer earringsRight;
        public SpriteRenderer necklace;
        public SpriteRenderer swimsuit;
        public SpriteMeshInstance tail;
	}

    private int nmbclick = 0;
    /// <summary>
    /// 0 means no category is open yet, so the first Show call highlights without hiding anything.
    /// </summary>
    private int currentCategory = 0;
    /// <summary>
    /// White at half alpha. It dims a closing category's button and its first-child icon, and the
    /// Show methods set the opening one back to opaque white.
    /// </summary>
    private Color deselectColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    //VARIABLES

    [HideInInspector]
	public Animator categoryTiaraAnimator;
    [HideInInspector]
    public Animator categoryHairAnimator;
    [HideInInspector]
    public Animator categoryEarringsAnimator;
    [HideInInspector]
    public Animator categoryNecklaceAnimator;
    [HideInInspector]
    public Animator categorySwimsuitAnimator;
    [HideInInspector]
    public Animator categoryTailAnimator;

    /// <summary>
    /// Each category button Image has an icon as its first child, and both are recoloured together
    /// when the category is shown or hidden.
    /// </summary>
    [HideInInspector]
    public Image categoryTiaraButton;
    [HideInInspector]
    public Image categoryHairButton;
    [HideInInspector]
    public Image categoryEarringsButton;
    [HideInInspector]
    public Image categoryNecklaceButton;
    [HideInInspector]
    public Image categorySwimsuitButton;
    [HideInInspector]
    public Image categoryTailButton;

    public CharacterStruct Character = new CharacterStruct();

    //METHODS 
    void Start()
    {
        //Set what happens when a scene is loaded, which menu will be shown each time player enters that scene
        if (Application.loadedLevelName == "DressUp")
        {
            // Hair is the panel opened on entering the DressUp scene. currentCategory is still 0
            // here, so nothing is hidden first.
            ShowHair();
        }
    }

    /// <summary>
    /// Index of sprite received from category ScrollView Content
    /// </summary>
    public void ChangeTiara(int index)
    {
        // The index must be within CharacterSetUp.tiara. The same index is stored in
        // GlobalVariables.currentTiara, so the saved value follows that array's order.
        Character.tiara.sprite = GetComponent<CharacterSetUp>().tiara[index];
        // Play with layer -1 and normalized time 0 restarts "ChangeItem" from its start even while
        // it is running, so each quick repeated pick replays it.
        Character.tiara.gameObject.GetComponent<Animator>().Play("ChangeItem", -1, 0f);
        // Children 0 and 1 of the renderer must hold ParticleSystems, and each gets an immediate
        // burst of 60.
        Character.tiara.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(60);
        Character.tiara.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(60);
        GlobalVariables.currentTiara = index;
    }

    /// <summary>
    /// Index of sprite received from category ScrollView Content
    /// </summary>
    public void ChangeHair(int index)
    {
        // Front and back hair use one index, so the hairFront and hairBack arrays must keep the
        // same order and length. Bursts come only from the front hair's children, and no animation
        // plays.
        Character.hairFront.spriteMesh = GetComponent<CharacterSetUp>().hairFront[index];
        Character.hairBack.spriteMesh = GetComponent<CharacterSetUp>().hairBack[index];
        Character.hairFront.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(100);
        Character.hairFront.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(100);
        GlobalVariables.currentHair = index;
    }

    /// <summary>
    /// Index of sprite received from category ScrollView Content
    /// </summary>
    public void ChangeEarrings(int index)
    {
        // Both ears use the same earring sprite. Each ear gets its own animation restart and two
        // bursts of 30, for four bursts per change.
        Character.earringsLeft.sprite = GetComponent<CharacterSetUp>().earrings[index];
        Character.earringsRight.sprite = GetComponent<CharacterSetUp>().earrings[index];
        Character.earringsLeft.gameObject.GetComponent<Animator>().Play("ChangeItem", -1, 0f);
        Character.earringsRight.gameObject.GetComponent<Animator>().Play("ChangeItem", -1, 0f);
        Character.earringsLeft.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(30);
        Character.earringsLeft.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(30);
        Character.earringsRight.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(30);
        Character.earringsRight.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(30);
        GlobalVariables.currentEarrings = index;
    }

    /// <summary>
    /// Index of sprite received from category ScrollView Content
    /// </summary>
    public void ChangeNecklace(int index)
    {
        Character.necklace.sprite = GetComponent<CharacterSetUp>().necklace[index];
        Character.necklace.gameObject.GetComponent<Animator>().Play("ChangeItem", -1, 0f);
        Character.necklace.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(30);
        Character.necklace.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(30);
        GlobalVariables.currentNecklace = index;
    }

    /// <summary>
    /// Index of sprite received from category ScrollView Content
    /// </summary>
    public void ChangeSwimsuit(int index)
    {
        Character.swimsuit.sprite = GetComponent<CharacterSetUp>().Swimsuits[index];
        Character.swimsuit.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(60);
        Character.swimsuit.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(60);
        GlobalVariables.currentSwimsuit = index;
    }

    /// <summary>
    /// Index of sprite received from category ScrollView Content
    /// </summary>
    public void ChangeTail(int index)
    {
        // Like hair, the tail swaps a sprite mesh and emits 100 particles from each of two
        // children without an animation.
        Character.tail.spriteMesh = GetComponent<CharacterSetUp>().tails[index];
        Character.tail.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(100);
        Character.tail.transform.GetChild(1).GetComponent<ParticleSystem>().Emit(100);
        GlobalVariables.currentTail = index;
    }

    public void ShowTiaras()
    {
        // Hiding is skipped when nothing is open (0) or tiaras are already open. Reopening the
        // same category therefore only replays "Arive" and re-whitens its button.
        if (currentCategory > 0 && currentCategory != 1)
        {
            HideCurrentCategory();
        }
        currentCategory = 1;

        categoryTiaraButton.color = Color.white;
        categoryTiaraButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        categoryTiaraAnimator.Play("Arive");
    }

    public void ShowHair()
    {
        if (currentCategory > 0 && currentCategory != 2)
        {
            HideCurrentCategory();
        }
        currentCategory = 2;

        categoryHairButton.color = Color.white;
        categoryHairButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        categoryHairAnimator.Play("Arive");
    }

    public void ShowEarrings()
    {
        if (currentCategory > 0 && currentCategory != 3)
        {
            HideCurrentCategory();
        }
        currentCategory = 3;

        categoryEarringsButton.color = Color.white;
        categoryEarringsButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        categoryEarringsAnimator.Play("Arive");
    }

    public void ShowNecklace()
    {
        if (currentCategory > 0 && currentCategory != 4)
        {
            HideCurrentCategory();
        }
        currentCategory = 4;

        categoryNecklaceButton.color = Color.white;
        categoryNecklaceButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        categoryNecklaceAnimator.Play("Arive");
    }

    public void ShowSwimsuits()
    {
        if (currentCategory > 0 && currentCategory != 5)
        {
            HideCurrentCategory();
        }
        currentCategory = 5;

        categorySwimsuitButton.color = Color.white;
        categorySwimsuitButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        categorySwimsuitAnimator.Play("Arive");
    }

    public void ShowTails()
    {
        if (currentCategory > 0 && currentCategory != 6)
        {
            HideCurrentCategory();
        }
        currentCategory = 6;

        categoryTailButton.color = Color.white;
        categoryTailButton.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        categoryTailAnimator.Play("Arive");
    }

    /// <summary>
    /// Reverses the highlight of the category that currentCategory names. Any other value,
    /// including 0, falls to default and does nothing. currentCategory is left unchanged, and the
    /// calling Show method sets it right after.
    /// </summary>
    private void HideCurrentCategory()
    {
        switch (currentCategory)
        {
            case 1: categoryTiaraButton.color = deselectColor;
                categoryTiaraButton.transform.GetChild(0).GetComponent<Image>().color = deselectColor;
                categoryTiaraAnimator.Play("Depart");
                break;
            case 2:
                categoryHairButton.color = deselectColor;
                categoryHairButton.transform.GetChild(0).GetComponent<Image>().color = deselectColor;
                categoryHairAnimator.Play("Depart");
                break;
            case 3:
                categoryEarringsButton.color = deselectColor;
                categoryEarringsButton.transform.GetChild(0).GetComponent<Image>().color = deselectColor;
                categoryEarringsAnimator.Play("Depart");
                break;
            case 4:
                categoryNecklaceButton.color = deselectColor;
                categoryNecklaceButton.transform.GetChild(0).GetComponent<Image>().color = deselectColor;
                categoryNecklaceAnimator.Play("Depart");
                break;
            case 5:
                categorySwimsuitButton.color = deselectColor;
                categorySwimsuitButton.transform.GetChild(0).GetComponent<Image>().color = deselectColor;
                categorySwimsuitAnimator.Play("Depart");
                break;
            case 6:
                categoryTailButton.color = deselectColor;
                categoryTailButton.transform.GetChild(0).GetComponent<Image>().color = deselectColor;
                categoryTailAnimator.Play("Depart");
                break;
            default: break;
        }

    }
}
