using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runtime state of one quest: its definition, quest state, current step index, and saved states
/// for regular and fail steps. Also holds the step objects that are alive.
/// </summary>
public class Quest
{
    public QuestInfoSO info;

    public QuestState state;

    private int currentQuestStepIndex;
    private QuestStepState[] questStepStates;

    //determines what QuestStep is instantiated at runtime
    private List<QuestStep> questSteps = new List<QuestStep>();

    private QuestStepState[] questFailStepStates;
    private QuestStep[] failQuestStepsObjects = new QuestStep[0];

    /// <summary>
    /// A new quest starts in REQUIREMENTS_NOT_MET at step 0, with one empty QuestStepState for each
    /// regular prefab and each fail prefab.
    /// </summary>
    public Quest(QuestInfoSO info)
    {
        this.info = info;
        this.state = QuestState.REQUIREMENTS_NOT_MET;
        this.currentQuestStepIndex = 0;
        this.questStepStates = new QuestStepState[info.questStepsPrefabs.Length];
        this.questFailStepStates = new QuestStepState[info.failQuestPrefabs.Length];

        for (int i = 0; i < info.questStepsPrefabs.Length; i++)
        {
            this.questStepStates[i] = new QuestStepState();
        }

        for(int i = 0; i < info.failQuestPrefabs.Length; i++)
        {
            this.questFailStepStates[i] = new QuestStepState();
        }
    }

    /// <summary>
    /// The saved array holds regular step states first, then fail step states. With 3 step prefabs
    /// and 2 fail prefabs, saved entries 0-2 fill questStepStates and entries 3-4 fill
    /// questFailStepStates.
    /// </summary>
    public Quest(QuestInfoSO info, QuestState state, int currentQuestStepIndex, QuestStepState[] questStepStates)
    {
        this.info = info;
        this.state = state;
        this.currentQuestStepIndex = currentQuestStepIndex;
        this.questStepStates = new QuestStepState[info.questStepsPrefabs.Length];
        this.questFailStepStates = new QuestStepState[info.failQuestPrefabs.Length];

        for(int i = 0;i < info.questStepsPrefabs.Length; i++)
        {
            this.questStepStates[i] = i < questStepStates.Length ? questStepStates[i] : new QuestStepState();
        }

        // Steps that the save has no entry for start empty, and extra entries are dropped.
        for (int index = info.questStepsPrefabs.Length; index < info.questStepsPrefabs.Length + questFailStepStates.Length; index++)
        {
            this.questFailStepStates[index - info.questStepsPrefabs.Length] = index < questStepStates.Length ? questStepStates[index] : new QuestStepState();
        }

        for(int i = 0; i < this.questStepStates.Length; i++)
        {
            // Status text is rebuilt only for steps that have a non-empty saved state.
            if(this.questStepStates[i].state != "")
            {
                // This is a little hard to understand so im gonne explain a little. We get the quest step prefab at index i, get the component fo type QuestStep (all quest steps must have QuestStep attached
                // to them but there may be other additional scripts on quest step gameObjects as well), call GetStatus function that returns status string displayed in UIMenu, we pass this function a string of the state
                // of this specifc quest step that is saved (quest state saving and loading is explained in DataPersistance.md)
                this.questStepStates[i].status = info.questStepsPrefabs[i].GetComponent<QuestStep>().GetStatus(this.questStepStates[i].state);
            }
            
        }

        // A length mismatch is only logged; loading carries on with whatever entries lined up.
        if(questStepStates.Length != (this.info.questStepsPrefabs.Length + this.info.failQuestPrefabs.Length))
        {
            Debug.LogWarning("Quest Step Prefabs and Quest step states are of different lenght. This is indicated something changed with the QuestInfo and the saved data is now out of sync. Reset your " +
                "data - as this might couse issues. QuestID = " + info.id);
        }
    }

    // Called after assigning state for this quest. This ensures that when the quest is OBTAINED, it is added to the QuestPointMap dictionary and passed to EventListeners as OBTAINED.
    // If InitializeQuest wast called at the Awake() function, then player could accept the quest and haveing it to the OBTAINED state (via QuestPoint.cs) before quest was initializazed.
    public void InitializeQuest(Transform parentTransform)
    {
        // Fail steps are created for the whole quest, whatever the current step index is. A null
        // fail prefab leaves its slot null.
        failQuestStepsObjects = new QuestStep[info.failQuestPrefabs.Length];
        for(int i = 0; i < info.failQuestPrefabs.Length; i++)
        {
            GameObject failQuestStepPrefab = info.failQuestPrefabs[i];
            if(failQuestStepPrefab != null)
            {
                QuestStep failQuestStep = GameObject.Instantiate(failQuestStepPrefab, parentTransform).GetComponent<QuestStep>();
                failQuestStep.isFailQuestStep = true;
                failQuestStep.InitializeQuestStep(info.id, i, questFailStepStates[i].state);
                failQuestStepsObjects[i] = failQuestStep;
            }
        }

        InstantiateCurrentQuestStep(parentTransform);
    }

    // Moves to next quest step if the quest step is already completed and if he does a quest step is instantiated.
    // It checks if the quest step is marked as a updatingQuestStep and if all quest steps marker as updatingQuestStep are completed. 
    // If it is marked and all are complete it goes to the next quest step skipping updatingQuestSteps by looping.
    public bool MoveToNextStep()
    {
        // A single active step always advances by one. A parallel group advances only once every
        // step in it reports finished. Returning false leaves the index and the step objects
        // untouched.
        if(questSteps.Count == 1)
        {
            currentQuestStepIndex += 1;
            return true;
        }
        else
        {
            bool finish = true;
            int questStepsCount = GetMultiplyQuestsCount();
            for (int i = 0; i < questStepsCount; i++)
            {
                // Stops at the first unfinished step, so finish stays false.
                finish = questSteps[i].GetFinish();
                if (!finish)
                {
                    break;
                }
            }

            if (finish)
            {
                // The index skips the whole group. For example, index 2 with 3 parallel steps
                // moves to 5.
                currentQuestStepIndex += questStepsCount;
                //We need to destroy the quest step components that we have previously instantiated
                for (int i = 0; i < questSteps.Count; i++)
                {
                    // Finish events are invoked on every step before any of them is destroyed.
                    questSteps[i].IsMultiplyFinishEventInvoke();
                }
                for (int i = 0; i < questSteps.Count; i++)
                {
                    GameObject.Destroy(questSteps[i].gameObject);
                }
                questSteps.Clear();
                return true;
            }
            else
            {
                return false;
            }
        }  
    }

    public bool CurrentStepExists(int id)
    {
        // Checks any regular step index, not just the current one.
        return id < info.questStepsPrefabs.Length;
    }

    public bool CurrentStepExists()
    {
        return (currentQuestStepIndex < info.questStepsPrefabs.Length);
    }

    /// <summary>
    /// Creates either the run of parallel steps that starts at the current index or the single
    /// current step. Clearing the list does not destroy earlier objects.
    /// </summary>
    public void InstantiateCurrentQuestStep(Transform parentTransform)
    {
        int questStepsCount = GetMultiplyQuestsCount();
        questSteps.Clear();
        // Checks if there are several steps to instantiate. In order for that to happen - IsMultiplyedQuest has to be set to true
        if (questStepsCount > 0)
        {
            // For example, with current index 1 and a count of 3, prefabs 1, 2 and 3 are
            // instantiated.
            for (int i = currentQuestStepIndex; i < questStepsCount + currentQuestStepIndex; i++)
            {
                GameObject questStepPrefab = GetQuestStepPrefab(i);
                if (questStepPrefab != null)
                {
                    QuestStep questStep = GameObject.Instantiate(questStepPrefab, parentTransform).GetComponent<QuestStep>();
                    questSteps.Add(questStep);
                }
            }
            for(int i = 0; i < questSteps.Count; i++)
            {
                // Position i in questSteps maps to the absolute step index currentQuestStepIndex +
                // i.
                questSteps[i].InitializeQuestStep(info.id, currentQuestStepIndex + i, questStepStates[i + currentQuestStepIndex].state);
            }
        }
        else
        {
            GameObject questStepPrefab = GetCurrentQuestStepPrefab();
            if (questStepPrefab != null)
            {
                QuestStep questStep = GameObject.Instantiate(questStepPrefab, parentTransform).GetComponent<QuestStep>();
                questStep.InitializeQuestStep(info.id, currentQuestStepIndex, questStepStates[currentQuestStepIndex].state);
                questSteps.Add(questStep);
            }
        }
    }

    // multiple quest steps counter
    private int GetMultiplyQuestsCount()
    {
        // Counts consecutive prefabs flagged isMultiplyedQuest, starting at the current index. It
        // stops at the first unflagged prefab or at the end of the array. With flags [F, T, T, F]
        // and index 1 the result is 2. A result of 0 means the current step is a single step.
        int index = currentQuestStepIndex;
        int narrowQuestStepsCount = 0;
        while (GetQuestStepPrefab(index).GetComponent<QuestStep>().isMultiplyedQuest)
        {
            narrowQuestStepsCount++;
            index++;
            if (index >= info.questStepsPrefabs.Length)
            {
                break;
            }
        }
        return narrowQuestStepsCount;
    }

    private GameObject GetCurrentQuestStepPrefab()
    {
        return GetQuestStepPrefab(currentQuestStepIndex);
    }

    private GameObject GetQuestStepPrefab(int id)
    {
        // Returns null and logs when id is outside the regular steps.
        GameObject questStepPrefab = null;
        
        if(CurrentStepExists(id))
        {
            questStepPrefab = info.questStepsPrefabs[id];
        }
        else
        {
            Debug.LogWarning("Tried to get quest step prefabm but stepIndex was out if range indicating that");
        }
        return questStepPrefab;
    }

    public void StoreQuestStepState(QuestStepState questStepState, int stepIndex, bool isFailStep)
    {
        // isFailStep selects which array stepIndex is checked against. Out-of-range indexes are
        // logged and ignored.
        if(stepIndex < questStepStates.Length && !isFailStep)
        {
            questStepStates[stepIndex].state = questStepState.state;
        }
        else if (stepIndex < questFailStepStates.Length & isFailStep)
        {
            questFailStepStates[stepIndex].state = questStepState.state;
        }
        else
        {
            Debug.LogWarning("Tried to access quest step data, but stepIndex was out of range: " + "QuestID=" + info.id + ", StepIndex= " + stepIndex);
        }
    }

    public void ClearQuestSteps()
    {
        questSteps.Clear();
    }

    public void DestroyAllQuestSteps()
    {
        // Called when the quest ends, whether it failed or finished.
        for (int i = 0; i < failQuestStepsObjects.Length; i++)
        {
            // A null fail prefab left its slot empty.
            if (failQuestStepsObjects[i] != null)
                GameObject.Destroy(failQuestStepsObjects[i].gameObject);
        }

        for (int i = 0; i < questSteps.Count; i++)
        {
            GameObject.Destroy(questSteps[i].gameObject);
        }
        questSteps.Clear();
    }

    public QuestData GetQuestData()
    {
        // Builds one combined array with regular states first, then fail states. This is the
        // layout the restoring constructor reads back.
        QuestStepState[] questStepStates = new QuestStepState[this.questStepStates.Length + this.questFailStepStates.Length];
        for(int i = 0; i < this.questStepStates.Length; i++)
        {
            questStepStates[i] = new QuestStepState(this.questStepStates[i]);
        }
        for (int i = this.questStepStates.Length; i < questStepStates.Length; i++)
        {
            questStepStates[i] = new QuestStepState(this.questFailStepStates[i - this.questStepStates.Length]);
        }

        return new QuestData(state, currentQuestStepIndex, questStepStates);
    }

    /// <summary>
    /// Previous steps appear struck through with TextMeshPro &lt;s&gt; tags, one per line. The
    /// current step or steps follow, then a localized suffix for CAN_FINISH or FINISHED.
    /// </summary>
    public string GetFullStatusText()
    {
        string fullStatus = "";
        if (state == QuestState.REQUIREMENTS_NOT_MET) {
            fullStatus = new UnityEngine.Localization.LocalizedString("QuestsUI", "requiremtsNotMet").GetLocalizedString();
        }
        else if (state == QuestState.CAN_START)
        {
            fullStatus = new UnityEngine.Localization.LocalizedString("QuestsUI", "canStartQuest").GetLocalizedString();
        }
        else
        {
            // Every step below the current index counts as completed.
            for(int i = 0; i < currentQuestStepIndex; i++)
            {
                fullStatus += "<s>" + info.questStepsPrefabs[i].GetComponent<QuestStep>().GetStatus(questStepStates[i].state) + "</s>" + "\n";
            }

            // The number of live step objects decides single or parallel display. When it is 0,
            // for example after ClearQuestSteps, the loop below adds nothing.
            if (questSteps.Count == 1)
            {
                if (CurrentStepExists())
                {
                    fullStatus += info.questStepsPrefabs[currentQuestStepIndex].GetComponent<QuestStep>().GetStatus(questStepStates[currentQuestStepIndex].state);
                }
            }
            else
            {
                // multiple quest steps counter
                for (int i = currentQuestStepIndex; i < (currentQuestStepIndex + questSteps.Count); i++)
                {
                    // Finished steps in the group are struck through; unfinished ones are shown
                    // plain.
                    if (!questSteps[i - currentQuestStepIndex].GetFinish())
                    {
                        fullStatus += info.questStepsPrefabs[i].GetComponent<QuestStep>().GetStatus(questStepStates[i].state) + "\n";
                    }
                    else
                    {
                        // strike-troght step, which is finished
                        fullStatus += "<s>" + info.questStepsPrefabs[i].GetComponent<QuestStep>().GetStatus(questStepStates[i].state) + "</s>" + "\n";
                    }
                }
            }
        }
        

        if (state == QuestState.CAN_FINISH)
        {
            fullStatus += new UnityEngine.Localization.LocalizedString("QuestsUI", "canFinishQuest").GetLocalizedString();
        }
        else if(state == QuestState.FINISHED)
        {
            fullStatus += new UnityEngine.Localization.LocalizedString("QuestsUI", "completedQuest").GetLocalizedString();
        }

        return fullStatus;
    }
}
