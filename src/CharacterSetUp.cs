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
}
