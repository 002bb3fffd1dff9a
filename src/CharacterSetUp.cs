using UnityEngine;
using Anima2D;

/// <summary>
/// The dress-up character's items, read by DressUpLogic by index.
/// </summary>
public class CharacterSetUp : MonoBehaviour
{
    public Sprite[] tiara;
    public SpriteMesh[] hairFront;
    public SpriteMesh[] hairBack;
    public Sprite[] earrings;
    public Sprite[] necklace;
    public Sprite[] Swimsuits;
    public SpriteMesh[] tails;

    /// <summary>
    /// Dresses the character in the outfit stored in GlobalVariables, so a choice made earlier, or
    /// loaded at launch, is back when the scene starts.
    /// </summary>
    void Start()
    {
        DressUpLogic.CharacterStruct character = GetComponent<DressUpLogic>().Character;
        character.tiara.sprite = tiara[GlobalVariables.currentTiara];
        character.hairFront.spriteMesh = hairFront[GlobalVariables.currentHair];
        character.hairBack.spriteMesh = hairBack[GlobalVariables.currentHair];
        character.earringsLeft.sprite = earrings[GlobalVariables.currentEarrings];
        character.earringsRight.sprite = earrings[GlobalVariables.currentEarrings];
        character.necklace.sprite = necklace[GlobalVariables.currentNecklace];
        character.swimsuit.sprite = Swimsuits[GlobalVariables.currentSwimsuit];
        character.tail.spriteMesh = tails[GlobalVariables.currentTail];
    }
}
