using UnityEngine;
using UnityEngine.Events;

public abstract class QuestStep : MonoBehaviour
{
    [HideInInspector] public bool isFailQuestStep;
    /// <summary>
    /// Marks a step of a parallel group: it stays alive when finished until the whole group is done.
    /// </summary>
    public bool isMultiplyedQuest;
    [SerializeField] private UnityEvent onFinishStep;

    private bool isFinished = false;
    private string questId;
    private int stepIndex;

    public void InitializeQuestStep(string questId, int stepIndex, string questStepState)
    {
        this.questId = questId;
        this.stepIndex = stepIndex;
        if (!string.IsNullOrEmpty(questStepState))
        {
            SetQuestStepState(questStepState);
        }
    }

    /// <summary>
    /// Runs once. A fail step finishes (fails) its quest; a regular step advances it.
    /// </summary>
    protected void FinishQuestStep()
    {
        if (isFinished)
        {
            return;
        }
        isFinished = true;

        if (isFailQuestStep)
        {
            Singleton<GameEventsManager>.Instance.questEvents.FinishQuest(questId);
            return;
        }

        // A parallel group's finish events are invoked by Quest once every step in it is done.
        if (!isMultiplyedQuest)
        {
            onFinishStep.Invoke();
        }
        Singleton<GameEventsManager>.Instance.questEvents.AdvanceQuest(questId);
        if (!isMultiplyedQuest)
        {
            Destroy(gameObject);
        }
    }

    public bool GetFinish()
    {
        return isFinished;
    }

    public void IsMultiplyFinishEventInvoke()
    {
        onFinishStep.Invoke();
    }

    protected void ChangeState(string state, string status)
    {
        Singleton<GameEventsManager>.Instance.questEvents.QuestStepStateChange(questId, stepIndex, new QuestStepState(state, status), isFailQuestStep);
    }

    protected abstract void SetQuestStepState(string state);

    public abstract string GetStatus(string state);
}
