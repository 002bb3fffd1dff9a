/*
 * Defines an editor-created asset that holds a background sprite and a list of per-item placement
 * records (position, scale, rotation and sorting order). A level loader copies these records onto
 * scene objects by index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataAsset", menuName = "ScriptableObject/AdvancedLevelData")]
public class AdvancedLevelData : ScriptableObject
{
    public Sprite bgSprite;

    [SerializeField]
    public List<ItemData> items = new List<ItemData>();
}

[System.Serializable]
public class ItemData
{
    /// <summary>
    /// Applied as the local position of the item's root transform. Scale, rotation and sorting
    /// order are applied to that item's grandchild image.
    /// </summary>
    public Vector3 itemPosition;
    public Vector3 scale;
    public Quaternion rotation;
    public int orderInLayer;
    public ItemData(Vector3 position, Vector3 sc, Quaternion rot, int order)
    {
        itemPosition = position;
        scale = sc;
        rotation = rot;
        orderInLayer = order;
    }
}
