/// <summary>
/// Routes quest traffic by id: start, advance and finish requests, plus whole-quest and per-step
/// state reports. Each method invokes its event directly, so subscribers run before it returns, and
/// with none subscribed nothing happens. QuestStep raises AdvanceQuest for a finished regular step,
/// FinishQuest for a fail step, and QuestStepStateChange with its index and fail flag.
/// </summary>
public class QuestEvents
{
    public event System.Action<string> onStartQuest;
    public void StartQuest(string id)
    {
        if (onStartQuest != null)
        {
            onStartQuest(id);
        }
    }

    public event System.Action<string> onAdvanceQuest;
    public void AdvanceQuest(string id)
    {
        if (onAdvanceQuest != null)
        {
            onAdvanceQuest(id);
        }
    }

    public event System.Action<string> onFinishQuest;
    public void FinishQuest(string id)
    {
        if (onFinishQuest != null)
        {
            onFinishQuest(id);
        }
    }

    public event System.Action<Quest> onQuestStateChange;
    public void QuestStateChange(Quest quest)
    {
        if (onQuestStateChange != null)
        {
            onQuestStateChange(quest);
        }
    }

    public event System.Action<string, int, QuestStepState, bool> onQuestStepStateChange;
    public void QuestStepStateChange(string id, int stepIndex, QuestStepState questStepState, bool failStep)
    {
        if (onQuestStepStateChange != null)
        {
            onQuestStepStateChange(id, stepIndex, questStepState, failStep);
        }
    }
}
