/*
 * Drives the game with newline-separated script commands and then asserts on the printed output
 * and on live singletons such as PlayerController, Inventory and QuestManager. Play.Start begins a
 * run, optionally with a save directory, and Play.Do continues that same run, so the state built
 * up between the calls is what the later asserts check. Each fact also checks that Host recorded
 * no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Example;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// Walking, scene changes, the Forest's wolf, and saving and loading across runs.
public class WorldTests
{
    /// <summary>
    /// Expression-bodied, so it reads the player's position again on every use.
    /// </summary>
    static Vector3 At => PlayerController.Instance.transform.position;

    /// <summary>
    /// A fresh directory per test keeps one test's SaveData.dat from being loaded by another; the
    /// "N" format leaves out hyphens.
    /// </summary>
    static string NewDir() => Path.Combine(Path.GetTempPath(), "rpg-world-" + Guid.NewGuid().ToString("N"));

    [Fact]
    public void PlayerWalksCellByCellAndStandsInBattle()
    {
        string output = Play.Run("axis 1 0\nwait 1\ninspect Player\ninspect MovePoint\naxis 0 0\nwait 0.5\n"
            + "enter SlimeField\nwait 10\naxis 0 1\nwait 1\ninspect Player\n");

        // After one second the player is still short of x=5, while the move point already sits on
        // that cell.
        Assert.Contains("Player at (4.92, 0.00, 0.00)", output);
        Assert.Contains("MovePoint at (5.00, 0.00, 0.00)", output);
        // Searching only after the first MovePoint line finds the later inspect, where y is still
        // 0 despite the upward input.
        Assert.Contains("Player at (5.00, 0.00, 0.00)", output.Substring(output.IndexOf("MovePoint at")));
        Assert.Equal(PlayerControllerState.Battle, PlayerController.Instance.State);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SceneChangeSavesAndKeepsTheParty()
    {
        string dir = NewDir();
        Play.Start("", dir);
        // Experience is added before the scene change so that its survival can be checked later.
        Play.Hero.AddExp(30);
        int spells = Play.Hero.UnitSpells.Spells.Count;

        string output = Play.Do("enter ForestExit\nwait 0.1\nshow\nenter Chest\nwait 0.1\n");
        Assert.Contains("scene: Forest", output);
        Assert.True(File.Exists(Path.Combine(dir, "SaveData.dat")));
        // Arriving in the Forest from the Village puts the player at x=-9.
        Assert.Equal(new Vector3(-9, 0, 0), At);
        Assert.Equal(1, Inventory.Instance.TryToGetItemCount(7));

        output = Play.Do("enter VillageExit\nwait 0.1\ninspect ForestExit\n");
        Assert.Contains("ForestExit at", output);
        Assert.Equal("Village", SceneManager.GetActiveScene().name);
        // Coming back through VillageExit places the player at x=9, not at the origin.
        Assert.Equal(new Vector3(9, 0, 0), At);
        Assert.Equal(new[] { "Hero", "Mira" }, PlayerUnit.Instance.AllyParty.Units.Select(u => u.UnitName));
        Assert.Equal(30, Play.Hero.UnitExp);
        Assert.Equal(60, Play.Hero.MaxHP);
        Assert.Equal(spells, Play.Hero.UnitSpells.Spells.Count);
        Assert.Equal(1, Inventory.Instance.TryToGetItemCount(7));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WolfWalksToThePlayerOneCellAtATime()
    {
        Play.Start("enter ForestExit\nwait 0.2\n");
        GameObject wolf = UnityEngine.Object.FindObjectOfType<EnemyAI>().gameObject;
        Vector3 step = wolf.GetComponent<NavMeshAgent>().destination;
        // The agent is given only the next cell, x=-5, rather than the player's cell at x=-9.
        Assert.Equal(new Vector3(-5, 0, 0), step);
        Assert.InRange(wolf.transform.position.x, -5f, -4f);

        Play.Do("wait 3\n");
        // After three seconds the wolf has reached the player's cell.
        Assert.Equal(At, wolf.transform.position);
        Assert.Equal(new Vector3(-9, 0, 0), At);
        Assert.Empty(Host.Exceptions);

        // From a cell, a target as far off along x as along y is walked to as well.
        Play.Start("enter ForestExit\nwait 0.2\n");
        wolf = UnityEngine.Object.FindObjectOfType<EnemyAI>().gameObject;
        Transform mark = new GameObject("Mark").transform;
        mark.position = new Vector3(-6, 2, 0);
        // From (-4,0,0) the mark is 2 cells off along x and 2 along y.
        wolf.transform.position = new Vector3(-4, 0, 0);
        // Pointing the agent at its own spot leaves no earlier step pending before the new target
        // is set.
        wolf.GetComponent<NavMeshAgent>().SetDestination(wolf.transform.position);
        wolf.GetComponent<EnemyAI>().Set("target", mark).Set("movePos", wolf.transform.position);
        Play.Do("wait 5\n");
        Assert.Equal(mark.position, wolf.transform.position);
    }

    [Fact]
    public void QuitSavesAndTheNextRunLoadsIt()
    {
        string dir = NewDir();
        Play.Start("wait 0.1\n", dir);
        Assert.Equal(Vector3.zero, At);
        Assert.Equal(0, Play.Hero.UnitExp);
        Play.Hero.AddExp(30);
        Play.Do("enter Elder\nwait 2\npress Jump\nclick Answer(Clone) 1\npress Jump\n" // takes the slime quest
            + "enter ForestExit\nwait 0.1\nenter Chest\nenter VillageExit\nwait 0.1\naxis 0 1\nwait 0.5\naxis 0 0\nwait 0.5\n");
        // Kept so that it can be compared with the position loaded in the next run.
        Vector3 stood = At;
        PlayerUnit.Instance.AllyParty.RemoveUnit(1);
        Application.Quit();

        // Reusing the same directory makes this run load what the quit wrote.
        string output = Play.Start("wait 0.1\ninspect Player\ninspect WisdomCheck\nenter Elder\nwait 2\nshow\n", dir);
        Assert.Contains("Player at " + stood, output);
        Assert.Equal(30, Play.Hero.UnitExp);
        Assert.Equal(1, Inventory.Instance.TryToGetItemCount(7));
        Assert.Equal(QuestState.IN_PROGRESS, QuestManager.Instance.GetQuestMap()["SlimeQuest"].state);
        Assert.Contains("no active object: WisdomCheck", output);
        Assert.Contains("Line: Have you dealt with the slimes?", output);
        Assert.Equal(new[] { "Hero" }, PlayerUnit.Instance.AllyParty.Units.Select(u => u.UnitName));

        output = Play.Do("press Jump\nenter ForestExit\nwait 0.1\ninspect Chest\ninspect VillageExit\n");
        // The opened chest stays inactive after the load.
        Assert.Contains("no active object: Chest", output);
        Assert.Contains("VillageExit at", output);
        Assert.Empty(Host.Exceptions);

        // A save file that holds anything but the save's own data is refused.
        using (FileStream stream = File.Create(Path.Combine(dir, "SaveData.dat")))
            new BinaryFormatter().Serialize(stream, new Version(1, 0));
        // The file holds a Version object instead of the save's own data, so LoadData throws
        // rather than returning it.
        Assert.Throws<SerializationException>(() => SaveSystem.LoadData());
    }
}
