/*
 * Lets a world object start or finish one configured quest, tracking that quest's state from
 * manager broadcasts and updating an optional child quest icon.
 */
using UnityEngine;

public class QuestPoint : MonoBehaviour
{
    [Header("Quest")]
    [SerializeField]
    private QuestInfoSO questInfoForPoint;

    [Header("Config")]
    [SerializeField]
    private bool startPoint = true;

    [SerializeField]
    private bool finishPoint = true;

    private string questID;
    private QuestState currentQuestState;

    private QuestIcon questIcon;

    private void Awake()
    {
        questID = questInfoForPoint.id;
        questIcon = GetComponentInChildren<QuestIcon>();
    }

    private void Start()
    {
        // Read in Start so the manager's Awake has already built the map; later updates arrive
        // through QuestStateChange.
        currentQuestState = Singleton<QuestManager>.Instance.GetQuestMap()[questID].state;
    }

    private void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onQuestStateChange += QuestStateChange;
    }

    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onQuestStateChange -= QuestStateChange;
    }

    public void OnActivatePoint()
    {
        // A point can be set up to only start or only finish its quest; in any other state,
        // activation does nothing.
        if (currentQuestState.Equals(QuestState.CAN_START) && startPoint)
        {
            Singleton<GameEventsManager>.Instance.questEvents.StartQuest(questID);
        }
        else if(currentQuestState.Equals(QuestState.CAN_FINISH) && finishPoint)
        {
            Singleton<GameEventsManager>.Instance.questEvents.FinishQuest(questID);
        }
    }

    /// <summary>
    /// Unlike OnActivatePoint, this sends the event without checking the cached state.
    /// </summary>
    public void StartQuest()
    {
        Singleton<GameEventsManager>.Instance.questEvents.StartQuest(questID);
    }

    public void FinishQuest()
    {
        Singleton<GameEventsManager>.Instance.questEvents.FinishQuest(questID);
    }

    private void QuestStateChange(Quest quest)
    {
        // Broadcasts cover every quest, so only changes for this point's id are kept.
        if (quest.info.id.Equals(questID))
        {
            currentQuestState = quest.state;
            // The icon is looked up among the children and may be absent.
            if (questIcon != null)
            {
                questIcon.SetState(currentQuestState, startPoint, finishPoint);
            }
        }
    }
}
