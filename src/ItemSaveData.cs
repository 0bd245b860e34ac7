/// <summary>
/// Saves a stack as its item id and count; LoadData restores only the count.
/// </summary>
[System.Serializable]
public class ItemSaveData
{
    public int id;
    public int count;

    public ItemSaveData(Item item)
    {
        id = item.data.Id;
        count = item.count;
    }

    public void LoadData(ref Item item)
    {
        item.count = count;
    }
}
