/*
 * Counts kills of one configured unit as a quest step. While enabled, it listens to the battle
 * unit-killed event, and every matching kill raises the counter. After each change it pushes a
 * numeric state string and a localized status through ChangeState. SetQuestStepState restores the
 * counter from a saved string, and GetStatus builds status text for any state string without
 * touching the counter. Awake must fill the database before Start calls UpdateState, which indexes
 * into it.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class KillQuest : QuestStep
{
    [SerializeField] private UnitData unit;
    [SerializeField] private int UnitKillToComplete = 5;
    /// <summary>
    /// Kept only in memory; it is saved and restored only through the state string given to
    /// ChangeState.
    /// </summary>
    private int UnitKilled = 0;

    [SerializeField] private UnitsDatabase database;


    private void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.battleEvents.onUnitKilled += UnitKill;
    }

    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.battleEvents.onUnitKilled -= UnitKill;
    }

    private void Awake()
    {
        // Replaces whatever database was assigned in the inspector.
        database = Singleton<PlayerUnit>.Instance.unitsDatabase;
    }

    private void Start()
    {
        UpdateState();
    }

    private void UnitKill(Unit data)
    {
        if (data.UnitID == unit.UnitID)
        {
            UnitKilled++;
            UpdateState();
        }
        // Runs on every kill event, not only matching ones; with a target of 5, the fifth matching
        // kill sets the count to 5, updates the state, then finishes.
        if (UnitKilled >= UnitKillToComplete)
        {
            FinishQuestStep();
        } 
    }

    public void UpdateState()
    {
        // A plain decimal count, which SetQuestStepState and GetStatus read back with int.Parse.
        string state = UnitKilled.ToString();

        var KilledAmount = new IntVariable { Value = UnitKilled };
        var KilledToComplete = new IntVariable {Value = UnitKillToComplete };
        var unitName = database.Units[unit.UnitID].UnitNameString;

        // The names killed, killedToComplete and unitName must match the placeholders in the table
        // entry.
        LocalizedString questLocalizedString = new LocalizedString { TableReference = "Quests", TableEntryReference = "KillUnitsKey" };
        questLocalizedString.Add("killed", KilledAmount);
        questLocalizedString.Add("killedToComplete", KilledToComplete);
        questLocalizedString.Add("unitName", unitName);
        string status = questLocalizedString.GetLocalizedString();

        ChangeState(state, status);
    }

    protected override void SetQuestStepState(string state)
    {
        // Throws if the saved state is not a number.
        UnitKilled = int.Parse(state);
        if (UnitKilled >= UnitKillToComplete)
        {
            FinishQuestStep();
        }
        UpdateState();
    }

    public override string GetStatus(string state)
    {
        database = Singleton<PlayerUnit>.Instance.unitsDatabase;

        // The count comes from the argument, so the field stays unchanged.
        var KilledAmount = new IntVariable { Value = int.Parse(state) };
        var KilledToComplete = new IntVariable { Value = UnitKillToComplete };
        var unitName = database.Units[unit.UnitID].UnitNameString;

        LocalizedString questLocalizedString = new LocalizedString { TableReference = "Quests", TableEntryReference = "KillUnitsKey" };
        questLocalizedString.Add("killed", KilledAmount);
        questLocalizedString.Add("killedToComplete", KilledToComplete);
        questLocalizedString.Add("unitName", unitName);
        string status = questLocalizedString.GetLocalizedString();

        return status;
    }
}
