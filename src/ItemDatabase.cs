using UnityEngine;

[CreateAssetMenu(fileName = "NewDatabase", menuName = "Inventory/ItemDatabase")]
public class ItemDatabase : ScriptableObject
{
    /// <summary>
    /// Indexed by ItemData.Id.
    /// </summary>
    public ItemData[] items;
}
