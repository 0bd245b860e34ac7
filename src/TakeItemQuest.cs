/*
 * Counts pickups of one item id as a quest step. Awake seeds the count from what the inventory
 * already holds, and Start publishes it and finishes at once if the target is met. While enabled,
 * each item-taken event with the matching id adds one to the count. After each change it pushes a
 * numeric state and a localized status through ChangeState. SetQuestStepState overwrites the count
 * from a saved string, and GetStatus formats text for any given state.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class TakeItemQuest : QuestStep
{
    /// <summary>
    /// Also used as the index into database.items when the item name is looked up.
    /// </summary>
    [SerializeField] private int itemID = 5;
    [SerializeField] private int itemCollectedToComplete = 5;

    private int itemCollected = 0;
    private ItemDatabase database;


    private void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.inventoryEvents.onItemTaked += ItemTaked;
    }

    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.inventoryEvents.onItemTaked -= ItemTaked;
    }

    private void Awake()
    {
        database = Singleton<Inventory>.Instance.GetDatabase();

        var SelfItemCount = Singleton<Inventory>.Instance.TryToGetItemCount(itemID);

        // Only a positive count replaces the default zero; holding 3 items with a target of 5
        // shows 3 of 5 at start.
        if (SelfItemCount > 0)
        {
            itemCollected = SelfItemCount;
        }
    }

    private void Start()
    {
        UpdateState();
        // Runs after the first UpdateState, so an inventory already at the target finishes the
        // step at start.
        if (itemCollected >= itemCollectedToComplete)
        {
            FinishQuestStep();
        }
    }

    private void ItemTaked(ItemData data)
    {
        if (data.Id == itemID)
        {
            // Each event adds exactly one to the count.
            itemCollected++;
            UpdateState();
        }
        // Checked on every event, not only matching ones.
        if (itemCollected >= itemCollectedToComplete)
        {
            FinishQuestStep();
        }
    }

    public void UpdateState()
    {
        string state = itemCollected.ToString();

        var itemCollectedAmount = new IntVariable { Value = itemCollected };
        var itemCollectedToCompleteAmount = new IntVariable { Value = itemCollectedToComplete };
        var itemName= database.items[itemID].NameLocalizedString;

        // The names itemCollected, itemCollectedToComplete and itemName must match the
        // placeholders in the table entry.
        LocalizedString questLocalizedString = new LocalizedString { TableReference = "Quests", TableEntryReference = "TakeItemQuestKey" };
        questLocalizedString.Add("itemCollected", itemCollectedAmount);
        questLocalizedString.Add("itemCollectedToComplete", itemCollectedToCompleteAmount);
        questLocalizedString.Add("itemName", itemName);
        string status = questLocalizedString.GetLocalizedString();

        ChangeState(state, status);
    }

    protected override void SetQuestStepState(string state)
    {
        // The saved value replaces the inventory-based count taken in Awake; non-numeric text
        // throws.
        itemCollected = int.Parse(state);
        if (itemCollected >= itemCollectedToComplete)
        {
            FinishQuestStep();
        }
        UpdateState();
    }

    public override string GetStatus(string state)
    {
        // Fetched again here, so this works even on an instance whose Awake has not run.
        database = Singleton<Inventory>.Instance.GetDatabase();

        // The count comes from the argument, not the field.
        var itemCollectedAmount = new IntVariable { Value = int.Parse(state) };
        var itemCollectedToCompleteAmount = new IntVariable {Value = itemCollectedToComplete};
        var itemName = database.items[itemID].NameLocalizedString;

        LocalizedString questLocalizedString = new LocalizedString { TableReference = "Quests", TableEntryReference="TakeItemQuestKey"};
        questLocalizedString.Add("itemCollected", itemCollectedAmount);
        questLocalizedString.Add("itemCollectedToComplete", itemCollectedToCompleteAmount);
        questLocalizedString.Add("itemName", itemName);
        string status = questLocalizedString.GetLocalizedString();

        return status;

    }
}
