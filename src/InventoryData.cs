/*
 * Copies the inventory's items into savable entries in order and rebuilds item objects from a
 * database on load.
 */
using System.Collections.Generic;

[System.Serializable]
public class InventoryData
{
    public ItemSaveData[] items;
    
    public InventoryData(Inventory inventory)
    {
        items = new ItemSaveData[inventory.GetItems().Count];
        for (int n = 0; n < items.Length; n++) 
            items[n] = inventory.GetItems()[n].SaveItem();
    }

    public List<Item> LoadItems(ItemDatabase database)
    {
        var items = new List<Item>();
        for (int n = 0; n < this.items.Length; n++)
        {
            // The saved id is used as an index into database.items, so ids must stay valid
            // positions there; the new item from GetItemType then gets the saved fields through
            // LoadData.
            Item item = database.items[this.items[n].id].GetItemType();
            this.items[n].LoadData(ref item);
            items.Add(item);
        }
        return items;
    }
}
