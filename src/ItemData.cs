/*
 * Item definition asset with an id, a sprite and a localized name; GetItemType makes a one-count
 * Item, and subclasses may override it.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewItem", menuName = "Inventory/Item")]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// The item's index in ItemDatabase.items.
    /// </summary>
    public int Id;
    public Sprite Sprite;
    public LocalizedString NameLocalizedString;

    public virtual Item GetItemType()
    {
        return new Item(this);
    }
}
