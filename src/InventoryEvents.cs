/// <summary>
/// Passes each item Inventory.AddItem takes on to subscribers; with none subscribed, the call does
/// nothing.
/// </summary>
public class InventoryEvents
{
    public event System.Action<ItemData> onItemTaked;
    public void ItemTaked(ItemData data)
    {
        if (onItemTaked != null)
        {
            onItemTaked(data);
        }
    }
}
