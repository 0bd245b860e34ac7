/// <summary>
/// A stack of one item in the inventory.
/// </summary>
public class Item
{
    public ItemData data;
    public int count;

    public Item(ItemData data)
    {
        this.data = data;
        count = 1;
    }

    public ItemSaveData SaveItem()
    {
        return new ItemSaveData(this);
    }
}
