using System.Collections.Generic;
using UnityEngine;

public class Inventory : Singleton<Inventory>
{
    [SerializeField] private ItemDatabase database;
    private List<Item> items = new List<Item>();

    /// <summary>
    /// Stacks onto an item with the same data, then tells listeners such as TakeItemQuest.
    /// </summary>
    public void AddItem(ItemData data)
    {
        Item item = items.Find(x => x.data == data);
        if (item != null)
        {
            item.count++;
        }
        else
        {
            items.Add(data.GetItemType());
        }
        Singleton<GameEventsManager>.Instance.inventoryEvents.ItemTaked(data);
    }

    public List<Item> GetItems()
    {
        return items;
    }

    public void SetInventory(List<Item> items)
    {
        this.items = items;
    }

    public ItemDatabase GetDatabase()
    {
        return database;
    }

    /// <summary>
    /// Returns 0 when no item has that id.
    /// </summary>
    public int TryToGetItemCount(int id)
    {
        Item item = items.Find(x => x.data.Id == id);
        if (item == null)
        {
            return 0;
        }
        return item.count;
    }
}
