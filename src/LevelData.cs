using UnityEngine;

/// <summary>
/// Holds positions in sequence for each scene, grouped as the note below shows; orderInLayer goes
/// with itemPositions by index.
/// </summary>
[CreateAssetMenu(fileName = "DataAsset", menuName = "ScriptableObject/LevelData")]
public class LevelData : ScriptableObject
{
    //All the items must be arranged in the editor of this script like : 
    // scene bg = Element 0 Element 1 Element 2
    // scene smoothie = Element 3 ......so on

    public Sprite bgSprite;

    public Vector3[] itemPositions;

    public int[] orderInLayer;

}
