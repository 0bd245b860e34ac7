/*
 * Drives two quests through their lives: the slime quest, which the Elder offers and rewards on
 * report, and the herb quest it gates, whose steps run side by side and which a fail step can end.
 * The command strings walk the Elder's dialogue, while KillSlimes raises unit kill events
 * directly, so the kill step moves on without a fight. Get, Item and Count read the quest map and
 * the inventory by id and name. Some tests build Quest objects by hand from the live quest's info
 * to see how initialization copes with odd fail steps and saved step states, and they destroy the
 * steps afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class QuestTests
{
    /// <summary>
    /// Talks to the Elder, skips to the answers, accepts with answer 1 and closes the panel.
    /// </summary>
    const string TakeSlimeQuest = "enter Elder\nwait 2\npress Jump\nclick Answer(Clone) 1\npress Jump\n";
    /// <summary>
    /// One talk with the Elder, closed by Jump, is what hands in a quest whose steps are done.
    /// </summary>
    const string Report = "enter Elder\nwait 1\npress Jump\nwait 0.1\n";
    // The herb quest's offer goes on to its last line after the answer.
    const string TakeHerbQuest = "enter Elder\nwait 1\npress Jump\nwait 1\nclick Answer(Clone) 1\npress Jump\n";

    static Quest Get(string id) => QuestManager.Instance.GetQuestMap()[id];

    static ItemData Item(string name) => Inventory.Instance.GetDatabase().items.First(i => i.name == name);

    static int Count(string item) => Inventory.Instance.TryToGetItemCount(Item(item).Id);

    static void KillSlimes(int count)
    {
        // The kill events carry a unit set up from the database's Slime entry, so the quest counts
        // it as a slime.
        Unit slime = new Unit();
        slime.ChangeUnitSettings(PlayerUnit.Instance.unitsDatabase.Units.First(u => u.name == "Slime"));
        // Each event counts as one kill.
        for (int i = 0; i < count; i++) GameEventsManager.Instance.battleEvents.UnitKill(slime);
    }

    // Up to the herb quest taken: the slime quest done and rewarded.
    static void TakeBothQuests()
    {
        Play.Start(TakeSlimeQuest);
        KillSlimes(2);
        // Reporting hands in the slime quest, and the reward brings the level the herb quest
        // needs, so it can be taken in the same script.
        Play.Do(Report + TakeHerbQuest);
    }

    [Fact]
    public void SlimeQuestGoesFromOfferToRewardOnce()
    {
        const string Attack = "click AttackButton\nclick EnemyPanel(Clone) 1\nwait 3\n";
        string offered = Play.Start("wait 0.1\nshow\n"), taken = Play.Do(TakeSlimeQuest + "show\n");
        // The battle kills both slimes, yet the quest stays in progress until it is reported at
        // the Elder.
        Play.Do("enter SlimeField\nwait 10\n" + Attack + Attack + "click SkipButton\nwait 15\n" + Attack + Attack + "wait 2\nexit SlimeField\n");
        Assert.Equal(QuestState.IN_PROGRESS, Get("SlimeQuest").state);
        // Counting now keeps herbs dropped in the battle out of the reward check.
        int herbs = Count("Herb"); // the slimes may drop some
        string done = Play.Do(Report + "show\n");

        Assert.Contains("Elder/QuestIcon/CanStart: !", offered);
        Assert.DoesNotContain("CanStart", taken);
        Assert.Equal(QuestState.FINISHED, Get("SlimeQuest").state);
        Assert.Equal(2, Play.Hero.UnitLevel);
        Assert.Equal(110, Play.Hero.UnitExp); // 60 from the battle, 100 from the quest, 50 spent on the level
        Assert.Equal(herbs + 2, Count("Herb"));
        // The herb quest, gated by this one and level 2, may start now at the Elder.
        Assert.Equal(QuestState.CAN_START, Get("HerbQuest").state);
        Assert.Contains("Elder/HerbQuest/QuestIcon/CanStart: !", done);

        // Raising the finish event again must not pay the reward twice.
        GameEventsManager.Instance.questEvents.FinishQuest("SlimeQuest");
        Assert.Equal(herbs + 2, Count("Herb"));
    }

    [Fact]
    public void QuestLogShowsStartedQuestsAndTheirSteps()
    {
        // Before any quest is taken, the log lists no quest and shows no page.
        string none = Play.Start("click QuestsButton\nshow\nclick CloseButton\n");
        string started = Play.Do(TakeSlimeQuest + "click QuestsButton\nshow\nclick CloseButton\n");
        KillSlimes(2);
        string killed = Play.Do("wait 0.1\nclick QuestsButton\nshow\n");

        Assert.DoesNotContain("QuestPage/", none);
        Assert.DoesNotContain("QuestButton", none);
        Assert.Contains("QuestList/QuestButton(Clone)/Text: Slime Trouble", started);
        Assert.DoesNotContain("Herbs for the Elder", started);
        Assert.Contains("QuestPage/Name: Slime Trouble", started);
        Assert.Contains("QuestPage/Status: Defeat Slime: 0/2", started);
        Assert.Contains("QuestPage/Requirements/Level: Level required: 1", started);
        Assert.Contains("QuestPage/Rewards/Exp: 100 EXP", started);
        Assert.Contains("RewardItem(Clone)/Name: Herb", started);
        Assert.Contains("RewardItem(Clone)/Count: 2", started);
        // A finished step is struck through with <s> tags, and the next step follows after a bar.
        Assert.Contains("QuestPage/Status: <s>Defeat Slime: 2/2</s> | Talk to Elder", killed);
        Assert.Empty(Host.Exceptions);
    }

    // The two herbs of the reward count; the well alone does not advance the group; both do.
    [Fact]
    public void ParallelGroupAdvancesOnlyWhenBothStepsAreDone()
    {
        TakeBothQuests();
        // The second button in the log is the herb quest; the well is visited, but only two of the
        // three herbs are held.
        string visited = Play.Do("enter Well\nclick QuestsButton\nselect QuestButton(Clone) 2\nshow\nclick CloseButton\n");
        Assert.Equal(QuestState.IN_PROGRESS, Get("HerbQuest").state);
        // The third herb finishes the collect step, and with the well visited the group moves on
        // to the report.
        Inventory.Instance.AddItem(Item("Herb"));
        string collected = Play.Do("show\n" + Report);

        Assert.Contains("QuestPage/Name: Herbs for the Elder", visited);
        Assert.Contains("Requirements/Level: Level required: 2", visited);
        Assert.Contains("Requirements/Prerequisites: Slime Trouble", visited);
        Assert.Contains("QuestPage/Status: Collect Herb: 2/3 | <s>Visited the old well</s>", visited);
        Assert.Contains("Elder/HerbQuest/QuestIcon/CanFinish: ?", collected);
        Assert.Equal(QuestState.FINISHED, Get("HerbQuest").state);
        Assert.Equal(1, Count("LeatherHat"));
        // 100 exp from the slime quest less 50 for level 2 leaves 50, so the herb quest adds 150
        // to reach 200.
        Assert.Equal(200, Play.Hero.UnitExp);
    }

    [Fact]
    public void FailStepEndsTheQuestWithoutReward()
    {
        TakeBothQuests();
        // Meeting the thief completes the fail step, so the report afterwards pays nothing.
        Play.Do("enter Thief\nwait 0.1\n" + Report);

        Assert.Equal(QuestState.FAILED, Get("HerbQuest").state);
        Assert.Equal(0, Count("LeatherHat"));
        Assert.Equal(50, Play.Hero.UnitExp);
        // Failing removes every step object the quest had created.
        Assert.DoesNotContain(Host.SceneObjects(), o => o.name == "Well(Clone)" || o.name == "Thief(Clone)" || o.name == "CollectHerbs(Clone)");

        // A quest whose fail step is left empty ends as well.
        QuestInfoSO noThief = ScriptableObject.CreateInstance<QuestInfoSO>();
        noThief.id = "HerbQuest";
        noThief.questStepsPrefabs = Get("HerbQuest").info.questStepsPrefabs;
        // The quest is built with a fail step list holding only null, then initialized and its
        // steps destroyed.
        noThief.failQuestPrefabs = new GameObject[] { null };
        Quest quest = new Quest(noThief);
        quest.InitializeQuest(QuestManager.Instance.transform);
        quest.DestroyAllQuestSteps();
    }

    [Fact]
    public void SavedStepStatesComeBackWithTheGame()
    {
        // Both starts use this folder, so the second one loads what the first saved.
        string save = Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid().ToString("N"));
        Play.Start(TakeSlimeQuest, save);
        KillSlimes(1);
        // Quitting writes the save with one kill of two recorded.
        Application.Quit();
        string output = Play.Start("wait 0.1\nclick QuestsButton\nshow\n", save);
        // This kill after loading completes the kill step, which moves the quest to step index 1
        // and switches the Elder to the Report dialogue.
        KillSlimes(1);

        Assert.Contains("QuestPage/Status: Defeat Slime: 1/2", output);
        Assert.Equal(1, Get("SlimeQuest").GetQuestData().questStepIndex);
        Assert.Equal("Report", Host.SceneObjects().First(o => o.name == "Elder").GetComponent<NPCDialogue>().Get<Dialogue>("currentDialogue").name);

        // A save from before the herb quest (two steps, a fail step) gained or lost a step loads.
        foreach (int saved in new[] { 1, 2, 4 })
        {
            // Saves holding 1, 2 and 4 step states are each loaded into a quest that now has three
            // steps.
            Quest quest = new Quest(Get("HerbQuest").info, QuestState.IN_PROGRESS, 0, Enumerable.Range(0, saved).Select(_ => new QuestStepState()).ToArray());
            quest.InitializeQuest(QuestManager.Instance.transform);
            // Initialization fits the saved states to the quest's three steps, whether there were
            // fewer or more.
            Assert.Equal(3, quest.GetQuestData().questStepStates.Length);
            quest.DestroyAllQuestSteps();
        }
    }
}
