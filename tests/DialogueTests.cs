/*
 * Checks the dialogue panel, the scene's small interactive objects and the stats page by running
 * command scripts and reading the screen dumps. Where one Do call holds several show commands, the
 * output is split on the "scene: " text that begins each dump, so screens[0], screens[1] and
 * screens[2] are the dumps in order. Find looks up scene objects by name, and Get reads a
 * component's field by name, so the tests can check the speaker image and an NPC's current
 * dialogue, which the screen does not print.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests
{
    /// <summary>
    /// First throws if no object has the name, so a missing scene object fails the test at once.
    /// </summary>
    static GameObject Find(string name) => Host.SceneObjects().First(o => o.name == name);

    [Fact]
    public void ElderTypesLinesWaitsForAnAnswerAndSwitchesDialogue()
    {
        // Just after entering, only the first letter of the first line is typed.
        string typing = Play.Start("enter Elder\nshow\n");
        Assert.Equal(PlayerControllerState.Dialogue, PlayerController.Instance.State);
        // Answer 1 accepts, and the last Jump closes the panel, which hands control back to
        // walking.
        string[] screens = Play.Do("wait 2\npress Jump\npress Jump\nwait 2\nshow\nclick Answer(Clone) 1\nwait 2\nshow\npress Jump\nshow\n")
            .Split("scene: ", StringSplitOptions.RemoveEmptyEntries);

        Assert.Contains("DialoguePanel/Speaker: Elder", typing);
        Assert.Contains("DialoguePanel/Line: W", typing);
        Assert.DoesNotContain("overrun our meadow.", typing);
        Assert.Equal("Elder", DialogueManager.Instance.Get<Image>("SpeakerImage").sprite.name);
        // The second Jump waits on the answers.
        Assert.Contains("DialoguePanel/Line: Will you drive the slimes away?", screens[0]);
        Assert.Contains("Answer(Clone)/Text: I will.", screens[0]);
        Assert.Contains("Answer(Clone)/Text: Not now.", screens[0]);
        Assert.Contains("DialoguePanel/Line: Thank you! Defeat two slimes", screens[1]);
        Assert.DoesNotContain("Answer(Clone)", screens[1]);
        Assert.DoesNotContain("DialoguePanel", screens[2]);
        Assert.Equal(PlayerControllerState.Walk, PlayerController.Instance.State);
        // The answer's event: the quest started and the Elder waits for the report.
        Assert.Equal(QuestState.IN_PROGRESS, QuestManager.Instance.GetQuestMap()["SlimeQuest"].state);
        Assert.Equal("Report", Find("Elder").GetComponent<NPCDialogue>().Get<Dialogue>("currentDialogue").name);
    }

    [Fact]
    public void BellTimerAndNoticeShowTheirEventsOnScreen()
    {
        // The dumps fall 0, 4 and 5.1 seconds after the first ring, and 2 and 3.1 seconds after
        // the second, so the ringing lasts more than 2 and at most 3.1 seconds from the last ring.
        string[] screens = Play.Start("click Bell\nshow\nwait 2\nclick Bell\nwait 2\nshow\nwait 1.1\nshow\n").Split("scene: ", StringSplitOptions.RemoveEmptyEntries);
        // An unrelated collider enters the notice first, and the notice text stays hidden; only
        // the entry in the next script shows it, and leaving hides it again.
        Host.TriggerEnter(Find("Notice"), new GameObject("Stray").AddComponent<BoxCollider2D>());
        string stray = Play.Do("show\n"), entered = Play.Do("enter Notice\nshow\n"), left = Play.Do("exit Notice\nshow\n");

        Assert.Contains("Bell/Ringing: Dong!", screens[0]);
        Assert.DoesNotContain("Bell/Quiet", screens[0]);
        // Rung again after 2 s, the timer starts over: still ringing 4 s after the first ring.
        Assert.Contains("Bell/Ringing", screens[1]);
        Assert.Contains("Bell/Quiet: The bell hangs still.", screens[2]);
        Assert.DoesNotContain("Bell/Ringing", screens[2]);
        Assert.DoesNotContain("Notice/Text", stray);
        Assert.Contains("Notice/Text: Notice: herbs wanted!", entered);
        Assert.DoesNotContain("Notice/Text", left);
    }

    [Fact]
    public void KeenDiscernmentChangesTheEldersGreeting()
    {
        // Answer 2 declines the offer; with discernment still at its starting level, the greeting
        // is the plain one.
        string plain = Play.Start("enter Elder\nwait 2\nshow\npress Jump\nclick Answer(Clone) 2\npress Jump\n");
        // 50 exp brings level 2, which gives the point that is spent on discernment.
        Play.Hero.AddExp(50);
        string keen = Play.Do("click StatsButton\nclick UpgradeDiscernment\nenter Elder\nwait 2\nshow\n");

        Assert.Contains("Line: Welcome, traveller.", plain);
        Assert.Equal(2, Play.Hero.unitUpgrade.Discrisment.Level);
        Assert.Contains("Line: You have a keen eye, traveller.", keen);
    }

    [Fact]
    public void StatsPageReopensAndUpgradesSpendPoints()
    {
        // At level 1 there are no points, so the Reaction upgrade leaves Reaction at 2, and the
        // page is closed and reopened before the dump.
        string before = Play.Start("click StatsButton\nclick UpgradeReaction\nclick CloseButton\nclick StatsButton\nshow\nclick CloseButton\n");
        Play.Hero.AddExp(50);
        // After level 2, two Reaction clicks raise Reaction only from 2 to 3 and leave 0 points.
        string after = Play.Do("click StatsButton\nclick UpgradeReaction\nclick UpgradeReaction\nshow\n");

        Assert.Contains("StatsPage/LVL: Level: 1", before);
        Assert.Contains("StatsPage/Reaction: Reaction: 2", before);
        Assert.Contains("StatsPage/ExpToNextLVL: Exp to next level: 50", before);
        Assert.Contains("StatsPage/HP: 60/60", before);
        Assert.Contains("StatsPage/Weapon/Name: Sword", before);
        Assert.Contains("StatsPage/Hat/Name: No hat equipped", before);
        Assert.Contains("StatsPage/LVL: Level: 2", after);
        Assert.Contains("StatsPage/Reaction: Reaction: 3", after);
        Assert.Contains("StatsPage/UpgradePoints: Upgrade points: 0", after);
        // No exception may be raised across the closes, the reopenings and the upgrade clicks.
        Assert.Empty(Host.Exceptions);
    }
}
