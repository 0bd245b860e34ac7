/*
 * Builds a map of every quest asset found in the Quests resource folder, optionally restoring
 * saved progress, and moves each quest through its states in response to quest events. Awake fills
 * the map; Start spawns step objects for quests already in progress and announces every quest's
 * state; Update promotes quests whose requirements are met to CAN_START. Start, advance, finish
 * and step-state events reach the handlers subscribed in OnEnable, and each handler looks the
 * quest up by id, changes it and announces the result. Rewards are granted only when a quest is
 * finished with no steps left.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestManager : Singleton<QuestManager>
{
    [Header("Config")]
    [SerializeField]
    private bool loadQuestState;

    /// <summary>
    /// Keyed by the quest asset's id and filled once in Awake, before any Start or event handler
    /// reads it.
    /// </summary>
    private Dictionary<string, Quest> questMap;

    protected override void Awake()
    {
        base.Awake();
        questMap = CreateQuestMap();
    }

    public Dictionary<string, Quest> GetQuestMap()
    {
        return questMap;
    }

    private void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onStartQuest += StartQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onAdvanceQuest += AdvanceQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onFinishQuest += FinishQuest;

        Singleton<GameEventsManager>.Instance.questEvents.onQuestStepStateChange += QuestStepStateChange;
    }

    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onStartQuest -= StartQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onAdvanceQuest -= AdvanceQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onFinishQuest -= FinishQuest;

        Singleton<GameEventsManager>.Instance.questEvents.onQuestStepStateChange -= QuestStepStateChange;
    }

    private void Start()
    {
        foreach (Quest quest in questMap.Values)
        {
            // Only quests restored as IN_PROGRESS need live step objects; the others get theirs
            // when started.
            if (quest.state == QuestState.IN_PROGRESS)
            {
                quest.InitializeQuest(transform);
            }
            // Every quest is announced, whatever its state, so listeners can sync with loaded
            // progress.
            Singleton<GameEventsManager>.Instance.questEvents.QuestStateChange(quest);
        }
    }

    private void ChangeQuestState(string id, QuestState state)
    {
        Quest quest = GetQuestByID(id);
        quest.state = state;
        Singleton<GameEventsManager>.Instance.questEvents.QuestStateChange(quest);
    }

    private bool CheckRequirementsMet(Quest quest)
    {
        bool meetsRequirements = true;

        // A level-3 player with a level requirement of 5 fails here, and the prerequisite loop
        // still runs.
        if(Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.UnitLevel < quest.info.levelRequirement)
        {
            meetsRequirements = false;
        }

        foreach (QuestInfoSO prequisteInfo in quest.info.questPrerequisites)
        {
            // Every prerequisite must be FINISHED; the first one that is not stops the search.
            if(GetQuestByID(prequisteInfo.id).state != QuestState.FINISHED)
            {
                meetsRequirements = false;
                break;
            }
        }

        return meetsRequirements;
    }

    private void Update()
    {
        // Polled every frame, this only ever moves quests from REQUIREMENTS_NOT_MET to CAN_START.
        foreach(Quest quest in questMap.Values)
        {
            if(quest.state == QuestState.REQUIREMENTS_NOT_MET && CheckRequirementsMet(quest))
            {
                ChangeQuestState(quest.info.id, QuestState.CAN_START);
            }
        }
    }

    private void StartQuest(string id)
    {
        Quest quest = GetQuestByID(id);
        //Do not do anything if the quest was already completed
        if (quest.state == QuestState.FINISHED)
        {
            return;
        }

        // Steps are created before the state changes, so they exist by the time IN_PROGRESS is
        // announced.
        quest.InitializeQuest(transform);
        ChangeQuestState(quest.info.id, QuestState.IN_PROGRESS);
    }

    private void AdvanceQuest(string id)
    {
        Quest quest = GetQuestByID(id);
        // A false result means a group of simultaneous steps is not yet all complete, so nothing
        // else changes.
        if(!quest.MoveToNextStep())
        {
            return;
        }
        // Past the last step, the quest waits at CAN_FINISH for a finish event.
        if (quest.CurrentStepExists())
        {
            quest.InstantiateCurrentQuestStep(transform);
        } 
        else
        {
            quest.ClearQuestSteps();
            ChangeQuestState(id, QuestState.CAN_FINISH);
        }
    }

    private void FinishQuest(string id)
    {
        Quest quest = GetQuestByID(id);

        // Do not finish the Quest, if the Quest was already Finished, because that could couse some ilogical things like
        // getting duplicated rewards for finishing an already finished quest or OnFinishQuestEvent be invoked whithin
        // QuestEvents when it is Finished taht could couse various issues in other classes that might use that event.
        if (quest.state == QuestState.FINISHED)
        {
            return;
        }

        // Finishing while steps remain counts as a failure, and no rewards are given.
        if (quest.CurrentStepExists())
        {
            ChangeQuestState(id, QuestState.FAILED);
            quest.DestroyAllQuestSteps();
        }
        else
        {
            quest.DestroyAllQuestSteps();

            // Rewards are granted before FINISHED is announced.
            ClaimRewards(quest);

            ChangeQuestState(id, QuestState.FINISHED);
        }
    }

    private void ClaimRewards(Quest quest)
    {
        Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.AddExp(quest.info.experienceReward);

        for (int i = 0; i < quest.info.itemsReward.Length; i++)
        {
            // An entry with Count 3 triggers three AddItem calls; a Count of 0 gives nothing.
            for(int j = 0; j < quest.info.itemsReward[i].Count; j++)
            {
                Singleton<Inventory>.Instance.AddItem(quest.info.itemsReward[i].item);
            }
        }
    }

    private void QuestStepStateChange(string id, int stepIndex, QuestStepState questStepState, bool failStep)
    {
        Quest quest = GetQuestByID(id);
        quest.StoreQuestStepState(questStepState, stepIndex, failStep);
        // The state is re-announced unchanged so listeners see the new step progress.
        ChangeQuestState(id, quest.state);
    }

    private Dictionary<string, Quest> CreateQuestMap()
    {
        QuestInfoSO[] allQuests = Resources.LoadAll<QuestInfoSO>("Quests");
        Dictionary<string, Quest> idToQuestMap = new Dictionary<string, Quest>();
        foreach(QuestInfoSO questInfo in allQuests)
        {
            // A duplicate id is logged and skipped; the first quest with that id stays.
            if(idToQuestMap.ContainsKey(questInfo.id))
            {
                Debug.LogWarning("Dublicate ID fount when creating quest map: " + questInfo.id);
                continue;
            }
            idToQuestMap.Add(questInfo.id, LoadQuest(questInfo));
        }
        return idToQuestMap;
    }

    private Quest GetQuestByID(string id)
    {
        Quest quest = questMap[id];
        if(quest == null) 
        {
            Debug.LogError("ID not found in the Quest map: " + id);
        }
        return quest;
    }

    private Quest LoadQuest(QuestInfoSO questInfo)
    {
        Quest quest = new Quest(questInfo);
        // Save data is read only when loading is enabled and both the game data and its quest
        // section exist.
        if(Singleton<SaveManager>.Instance.GetGameData() != null && loadQuestState && Singleton<SaveManager>.Instance.GetGameData().GameQuestsData != null)
        {
            string[] questsData = Singleton<SaveManager>.Instance.GetGameData().GameQuestsData.questsData;
            string[] questKeyID = Singleton<SaveManager>.Instance.GetGameData().GameQuestsData.questKeyID;

            for (int i = 0; i < questsData.Length; i++)
            {
                // questKeyID and questsData are parallel arrays; the loop does not stop at a
                // match, so the last matching entry wins.
                if(questKeyID[i] == questInfo.id)
                {
                    QuestData questData = JsonUtility.FromJson<QuestData>(questsData[i]);
                    quest = new Quest(questInfo, questData.state, questData.questStepIndex, questData.questStepStates);
                }
            }
        }
        return quest;
    }
}
