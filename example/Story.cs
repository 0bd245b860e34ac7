// The village's story as the editor would hold it: the Elder's dialogues, the game events and flag
// they raise, the two quests with their step prefabs, the village objects that show them, and the
// quest log page of the game menu.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Inspector;

namespace Example
{
    public partial class Scenes
    {
        // The story's assets, made with the scenes' registration (before any Awake, so
        // QuestManager finds the quests under Resources "Quests").
        Speaker elder;
        /// <summary>
        /// Collects every Dialogue that Talk makes; StoryAssets gives it a fresh list before the
        /// first Talk, which adds to that list.
        /// </summary>
        DialogueDatabase dialogues;
        Dialogue greeting, keen, report, herbsOffer, herbsReport;
        /// <summary>
        /// elderMet comes from the Elder's trigger, questOffer from the yes answer, elderReport
        /// from both report lines, slimesDone from finishing TalkToElder, herbsAccepted from the
        /// herb answer, and bellRung from clicking the bell.
        /// </summary>
        GameEvent elderMet, questOffer, elderReport, slimesDone, herbsAccepted, bellRung;
        /// <summary>
        /// Written by the discernment check and read by BoolStateEvent to pick the Elder's
        /// greeting.
        /// </summary>
        BoolState keenEyes;
        QuestStepEvents questStepEvents;
        QuestInfoSO slimeQuest, herbQuest;
        /// <summary>
        /// Prefabs handed to the quest log: the per-quest button and the per-reward item entry.
        /// </summary>
        GameObject questButton, rewardItem;

        /// <summary>
        /// Order matters: elder and the database come first because Line and Talk use them, and
        /// each dialogue is built after the ones its answers lead to, such as thanks and bye before
        /// ask.
        /// </summary>
        void StoryAssets()
        {
            elder = Asset<Speaker>("Elder");
            elder.speakerLocalizedString = Text("Story", "Elder");
            elder.SpeakerSprite = Sprite("Elder");
            dialogues = Asset<DialogueDatabase>("Dialogues");
            dialogues.Dialogues = new System.Collections.Generic.List<Dialogue>();
            elderMet = Asset<GameEvent>("ElderMet");
            questOffer = Asset<GameEvent>("QuestOffer");
            elderReport = Asset<GameEvent>("ElderReport");
            slimesDone = Asset<GameEvent>("SlimesDone");
            herbsAccepted = Asset<GameEvent>("HerbsAccepted");
            bellRung = Asset<GameEvent>("BellRung");
            keenEyes = Asset<BoolState>("KeenEyes");
            questStepEvents = Asset<QuestStepEvents>("QuestStepEvents");

            Dialogue thanks = Talk("Thanks", Line("ElderThanks"));
            Dialogue bye = Talk("Bye", Line("ElderBye"));
            // ask is shared: greeting and keen both end with it, so either way a yes raises
            // questOffer and goes on to thanks, and a no goes to bye with no event.
            DialogueLine ask = Line("ElderAsk", null, Answer("AnswerYes", questOffer, thanks), Answer("AnswerNo", null, bye));
            greeting = Talk("Greeting", Line("ElderWelcome"), ask);
            keen = Talk("Keen", Line("ElderKeen"), ask);
            report = Talk("Report", Line("ElderReport", elderReport));
            herbsOffer = Talk("HerbsOffer", Line("ElderHerbs"), Line("ElderHerbsAsk", null, Answer("AnswerHerbs", herbsAccepted, null)), Line("ElderThief"));
            // Both report lines raise the same elderReport, so one listener handles the report for
            // either quest.
            herbsReport = Talk("HerbsReport", Line("ElderHerbsReport", elderReport));

            // Two kills of the given unit finish this step.
            KillQuest kill = Step<KillQuest>("KillSlimes").Set("unit", a.Slime).Set("UnitKillToComplete", 2);
            TalkQuestStep talk = Step<TalkQuestStep>("TalkToElder");
            talk.talkID = "Elder";
            talk.ObjectString = Text("Story", "Elder");
            // TalkToElder is not a parallel step, so FinishQuestStep invokes this at once;
            // slimesDone then swaps the Elder to herbsOffer.
            talk.Get<UnityEvent>("onFinishStep").AddPersistentListener(slimesDone, "Raise");
            TakeItemQuest herbs = Step<TakeItemQuest>("CollectHerbs").Set("itemID", a.Herb.Id).Set("itemCollectedToComplete", 3);
            // The herbs and the well form a parallel group: each stays alive when done, and their
            // finish events wait until both are done. Three items are needed here.
            herbs.isMultiplyedQuest = true;
            VisitPlaceQuestStep well = Step<VisitPlaceQuestStep>("Well").Set("PlaceName", Text("Story", "Well"));
            well.gameObject.AddComponent<CircleCollider2D>();
            well.isMultiplyedQuest = true;
            // The thief is listed among herbQuest's fail-step prefabs, not its regular steps.
            TalkQuestStep thief = Step<TalkQuestStep>("Thief");
            thief.gameObject.AddComponent<BoxCollider2D>();
            thief.talkID = "Thief";
            thief.ObjectString = Text("Story", "Thief");

            // Level 1, 100 experience, kill then talk, no fail steps (an empty array, not null),
            // and a reward of two items.
            slimeQuest = Quest("SlimeQuest", 1, 100, new[] { kill.gameObject, talk.gameObject }, new GameObject[0], new ItemQuestReward { item = a.Herb, Count = 2 });
            // Level 2, 150 experience, herbs and well as steps, the thief as a fail step, and a
            // single item as reward.
            herbQuest = Quest("HerbQuest", 2, 150, new[] { herbs.gameObject, well.gameObject }, new[] { thief.gameObject }, new ItemQuestReward { item = a.Hat, Count = 1 });
            herbQuest.questPrerequisites = new[] { slimeQuest };

            // QuestLogScrollingList finds the SelectableButton with GetComponent and the name
            // label with GetComponentInChildren, so the prefab needs both.
            questButton = Host.Prefab("QuestButton");
            questButton.AddComponent<SelectableButton>();
            Label("Text", questButton.transform);
            rewardItem = Host.Prefab("RewardItem");
            rewardItem.AddComponent<QuestItemRewardUI>().Set("ItemImage", rewardItem.AddComponent<Image>())
                .Set("ItemLocalString", Localized("Name", rewardItem.transform)).Set("CountText", Label("Count", rewardItem.transform));
        }

        /// <summary>
        /// Every line is spoken by the Elder, with its text keyed in the Story table; when no
        /// answers are given, answers is an empty array, not null.
        /// </summary>
        DialogueLine Line(string key, GameEvent lineEvent = null, params DialogueAnswer[] answers)
        {
            return new DialogueLine { dialogueLocalizedString = Text("Story", key), speaker = elder, dialogueEvent = lineEvent, answers = answers };
        }

        /// <summary>
        /// The event and the next dialogue may each be null, as AnswerNo and AnswerHerbs show.
        /// </summary>
        static DialogueAnswer Answer(string key, GameEvent answerEvent, Dialogue next)
        {
            return new DialogueAnswer { dialogueLocalizedString = Text("Story", key), answerEvent = answerEvent, AnswerDialogue = next };
        }

        /// <summary>
        /// Makes the asset, sets its lines and registers it in the database, so dialogues must
        /// already hold a list.
        /// </summary>
        Dialogue Talk(string name, params DialogueLine[] lines)
        {
            Dialogue dialogue = Asset<Dialogue>(name).Set("DialogueLines", lines);
            dialogues.Dialogues.Add(dialogue);
            return dialogue;
        }

        /// <summary>
        /// Each step is a prefab of its own that carries just this step component; a quest lists it
        /// as a step or fail-step prefab.
        /// </summary>
        static T Step<T>(string name) where T : QuestStep
        {
            return Host.Prefab(name).AddComponent<T>();
        }

        /// <summary>
        /// The id serves as asset name, quest id and name key, so one string has to match in all
        /// three places; the quest is then added to the Quests resources.
        /// </summary>
        static QuestInfoSO Quest(string id, int level, int exp, GameObject[] steps, GameObject[] failSteps, params ItemQuestReward[] rewards)
        {
            QuestInfoSO quest = Asset<QuestInfoSO>(id);
            quest.id = id;
            quest.localizedString = Text("Story", id);
            quest.levelRequirement = level;
            quest.questStepsPrefabs = steps;
            quest.failQuestPrefabs = failSteps;
            quest.experienceReward = exp;
            quest.itemsReward = rewards;
            Host.AddResource("Quests", quest);
            return quest;
        }

        // A response or trigger event wired as the inspector would: target, method, argument.
        static void Wire(UnityEvent unityEvent, params (Object target, string method, object arg)[] calls)
        {
            // Each tuple becomes one persistent call, added in the order given, with arg as its
            // argument (null for none).
            foreach (var call in calls) unityEvent.AddPersistentListener(call.target, call.method, call.arg);
        }

        static GameEventListener Listener(GameObject on, GameEvent gameEvent, params (Object target, string method, object arg)[] calls)
        {
            // With a null gameEvent the listener is hooked to no event and is only a response
            // list, which is then handed to another component such as BoolStateEvent or
            // TimerEvent.
            GameEventListener listener = on.AddComponent<GameEventListener>();
            listener.GameEvent = gameEvent;
            Wire(listener.Response, calls);
            return listener;
        }

        static TriggerEvent Trigger(GameObject on, int stateId)
        {
            on.AddComponent<BoxCollider2D>();
            // The trigger reacts to objects tagged Player; each object gets its own stateId (21
            // for the Elder, 23 for the board).
            return on.AddComponent<TriggerEvent>().Set("EntityTag", "Player").Set("stateInstanceID", stateId);
        }

        static void Icon(Transform parent)
        {
            Transform icon = Obj("QuestIcon", parent).transform;
            // Both markers start hidden; QuestIcon.SetState turns on at most one of them.
            GameObject canStart = Label("CanStart", icon, "!").gameObject, canFinish = Label("CanFinish", icon, "?").gameObject;
            canStart.SetActive(false);
            canFinish.SetActive(false);
            icon.gameObject.AddComponent<QuestIcon>().Set("canStartIcon", canStart).Set("canFinishIcon", canFinish);
        }

        void Story()
        {

            // The Elder: talking starts its dialogue; its points start and finish the quests.
            GameObject elderObject = Obj("Elder").At(3, 2);
            // The Elder starts on greeting, with entity id 1 and state id 20; later listeners swap
            // its dialogue.
            NPCDialogue npc = elderObject.AddComponent<NPCDialogue>().Set("currentDialogue", greeting).Set("entityID", 1).Set("stateInstanceID", 20);
            Icon(elderObject.transform);
            QuestPoint slimePoint = elderObject.AddComponent<QuestPoint>().Set("questInfoForPoint", slimeQuest);
            GameObject herbObject = Obj("HerbQuest", elderObject.transform);
            Icon(herbObject.transform);
            // The herb quest's point sits on a child with its own icon, so each quest shows its
            // own marker.
            QuestPoint herbPoint = herbObject.AddComponent<QuestPoint>().Set("questInfoForPoint", herbQuest);
            // This needs a QuestManager in the scene when Story runs; without one,
            // FindObjectOfType returns null and the .transform access throws.
            TalkQuestFinder finder = elderObject.AddComponent<TalkQuestFinder>().Set("questsStepsParent", Object.FindObjectOfType<QuestManager>().transform);
            // elderMet is listed before StartDialogue so that the discernment check can pick keen
            // or greeting before the talk opens.
            Wire(Trigger(elderObject, 21).Get<UnityEvent>("EventToActivate"), (elderMet, "Raise", null), (npc, "StartDialogue", null));

            // Until the quest is taken, each meeting checks the hero's discernment: a keen hero
            // gets the keen greeting.
            GameObject check = Obj("WisdomCheck", elderObject.transform);
            // State id 22; the questOffer listener calls SetState(false) on it, which ends the
            // checks once the quest is accepted.
            StateObject checkState = check.AddComponent<StateObject>().Set("stateInstanceID", 22);
            // The check asks for Discernment at level 2.
            PlayerStatisticChecker checker = check.AddComponent<PlayerStatisticChecker>()
                .Set("Requirements", new[] { new StatisticToCheck { StatToCheck = StatToChange.Discernment, NeedLVL = 2 } });
            BoolStateEvent boolEvent = check.AddComponent<BoolStateEvent>().Set("boolState", keenEyes)
                .Set("gameEventListenerOnTrue", Listener(check, null, (npc, "ChangeDialogue", keen)))
                .Set("gameEventListenerOnFalse", Listener(check, null, (npc, "ChangeDialogue", greeting)));
            // The checker writes keenEyes first and RaiseEvent then reads it, so the order of
            // these two calls matters.
            Listener(check, elderMet, (checker, "SetBool", keenEyes), (boolEvent, "RaiseEvent", null));

            // A yes activates the slime quest's point, makes the next talk the report and stops
            // the check.
            Listener(elderObject, questOffer, (slimePoint, "OnActivatePoint", null), (npc, "ChangeDialogue", report), (checkState, "SetState", false));
            // The "Elder" id matches TalkToElder's talkID; both points are activated because this
            // event serves both quests' reports.
            Listener(elderObject, elderReport, (finder, "FinishTalkQuest", "Elder"), (slimePoint, "OnActivatePoint", null), (herbPoint, "OnActivatePoint", null));
            // Once TalkToElder finishes, the next talk offers herbs.
            Listener(elderObject, slimesDone, (npc, "ChangeDialogue", herbsOffer));
            // The herb quest is started directly through QuestStepEvents, and the Elder then waits
            // for the herb report.
            Listener(elderObject, herbsAccepted, (questStepEvents, "StartQuest", herbQuest), (npc, "ChangeDialogue", herbsReport));

            // The bell: clicking it raises its event; the ringing fades after three seconds.
            GameObject bell = Obj("Bell").At(-3, 2);
            GameObject ringing = Localized("Ringing", bell.transform, Text("Story", "BellRinging")).gameObject;
            // The ringing text starts hidden and the quiet text starts shown.
            ringing.SetActive(false);
            GameObject quiet = Localized("Quiet", bell.transform, Text("Story", "BellQuiet")).gameObject;
            // After 3 seconds the timer calls this unhooked listener, which restores the quiet
            // text.
            TimerEvent timer = bell.AddComponent<TimerEvent>().Set("TimerRemaning", 3)
                .Set("gameEvent", Listener(bell, null, (ringing, "SetActive", false), (quiet, "SetActive", true)));
            // Each ring shows the ringing text, hides the quiet one and starts the timer.
            Listener(bell, bellRung, (ringing, "SetActive", true), (quiet, "SetActive", false), (timer, "StartTimer", null));
            // A click calls GameEventCaller.RaiseEvent, which raises bellRung.
            bell.AddComponent<Button>().onClick.AddPersistentListener(bell.AddComponent<GameEventCaller>().Set("gameEvent", bellRung), "RaiseEvent");

            // The notice board: its text shows while the player stands at it.
            GameObject notice = Obj("Notice").At(-3, -2);
            GameObject noticeText = Localized("Text", notice.transform, Text("Story", "Notice")).gameObject;
            // Hidden until the player enters the board's trigger (state id 23); leaving the
            // trigger hides it again.
            noticeText.SetActive(false);
            TriggerEvent board = Trigger(notice, 23);
            Wire(board.Get<UnityEvent>("EventToActivate"), (noticeText, "SetActive", true));
            Wire(board.Get<UnityEvent>("EventToExit"), (noticeText, "SetActive", false));
        }

        // The quest log: a button per started quest, and the page with the selected quest's details.
        // The list stays outside the hidden page: QuestLogUI makes every quest's button (and reads
        // its label) when the quests first report their states, at the scene's first frame.
        void QuestLog(GameObject menu, Transform buttons)
        {
            GameObject log = Obj("QuestLog", menu.transform);
            Transform list = Obj("QuestList", log.transform).transform;
            // The page is created inactive; the panel opens and closes it.
            GameObject page = Obj("QuestPage", log.transform, false);
            Transform p = page.transform;
            TMPro.TextMeshProUGUI name = Label("Name", p), status = Label("Status", p);
            Transform requirements = Obj("Requirements", p).transform, rewards = Obj("Rewards", p).transform;
            // QuestLogUI fills the page with the name, status, level and prerequisite texts and
            // the experience reward, and puts one reward item per reward under Items.
            QuestLogUI ui = log.AddComponent<QuestLogUI>().Set("contentParent", page)
                .Set("scrollingList", list.gameObject.AddComponent<QuestLogScrollingList>().Set("content", list).Set("questLogButtonPrefab", questButton))
                .Set("questDisplayNameText", name).Set("questStatusText", status)
                .Set("levelRequirementsText", Label("Level", requirements)).Set("questRequirementsText", Label("Prerequisites", requirements))
                .Set("experienceRewardText", Label("Exp", rewards)).Set("ItemRewardParent", Obj("Items", rewards).transform).Set("ItemRewardPrefab", rewardItem)
                .Set("RewardsGameObject", rewards.gameObject).Set("RequirementsGameObject", requirements.gameObject)
                .Set("LevelRequiredString", Text("Story", "LevelRequired"));
            MenuPanel panel = Obj("QuestsMenu", menu.transform).AddComponent<MenuPanel>().Set("PanelName", "Quests").Set("PanelGameObject", page);
            Button("QuestsButton", buttons, panel, "OpenPanel");
            Button("CloseButton", p, panel, "ClosePanel");
            // Each time the panel opens, it calls OnShowUI on the log.
            panel.Get<UnityEvent>("OnPanelOpen").AddPersistentListener(ui, "OnShowUI");
        }
    }
}
