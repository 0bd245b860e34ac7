/// <summary>
/// Holds one of each event group. The groups are created in Awake, so subscribers must reach them
/// after that, from Start or later.
/// </summary>
public class GameEventsManager : Singleton<GameEventsManager>
{
    public BattleEvents battleEvents;
    public PlayerEvents playerEvents;
    public QuestEvents questEvents;
    public InventoryEvents inventoryEvents;

    protected override void Awake()
    {
        base.Awake();
        battleEvents = new BattleEvents();
        playerEvents = new PlayerEvents();
        questEvents = new QuestEvents();
        inventoryEvents = new InventoryEvents();
    }
}
