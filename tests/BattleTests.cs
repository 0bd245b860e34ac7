/*
 * Drives the game through Play with typed command scripts, then checks the screen dumps, the
 * battle and controller states and the hero's stats that result. Most tests build their script
 * from the Encounter and Attack strings, so each one starts from the same battle opening.
 * Play.Start keeps the game running, so later Play.Do calls or direct calls on units act on the
 * same state, while Play.Run plays a whole script at once. The last tests set fields by name with
 * Set and call TakeDamage and the point pool methods directly, to check the arithmetic behind what
 * the battle shows.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

// Random encounters and turn-based battles. Seed 1 meets the slime pack (two slimes, may be
// escaped), seed 2 the slime guard (one slime, no escape).
public class BattleTests
{
    /// <summary>
    /// Enters the slime field and waits ten seconds in all, with a screen dump after the first
    /// seven; the tests treat the battle as being at the player's turn after it.
    /// </summary>
    const string Encounter = "enter SlimeField\nwait 7\nshow\nwait 3\n";
    /// <summary>
    /// Opens the attack, targets the first enemy panel and waits three seconds for the hit to play
    /// out.
    /// </summary>
    const string Attack = "click AttackButton\nclick EnemyPanel(Clone) 1\nwait 3\n";

    [Fact]
    public void WalkingInTheFieldStartsABattle()
    {
        string output = Play.Run(Encounter + "show\n");

        Assert.Contains("Info: The slime pack attacks!", output);
        Assert.Contains("Music: plays Combat", output);
        Assert.Contains("PlayerHUD/HP: HP:60/60", output);
        Assert.Contains("EnemyHUD/Name: Slime", output);
        Assert.Contains("ActionPoints/PointCell(Clone): 5", output);
        Assert.Contains("ManaPoints/PointCell(Clone): 5", output);
        Assert.Contains("Info: Choose an action.", output);
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
        Assert.Equal(PlayerControllerState.Battle, PlayerController.Instance.State);
        // Once the battle is set up, the hero's unit object is expected to sit under the first
        // ally station.
        Assert.Equal("AllyStation0", Play.Hero.UnitGameObject.transform.parent.gameObject.name);
    }

    [Fact]
    public void AttackHitsTheTargetAndSpendsAPool()
    {
        string output = Play.Run(Encounter + Attack + "show\n");

        Assert.Contains("DamageText(Clone): -10", output);
        // One hit takes the 16 HP slime to 6, and the action pool drops to 0 while the state stays
        // PLAYERTURN, so an empty pool does not end the turn by itself.
        Assert.Contains("EnemyHUD/HP: HP:6/16", output);
        Assert.Contains("ActionPoints/PointCell(Clone): 0", output);
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
    }

    [Fact]
    public void WithTooFewPointsTheWarningShowsForASecond()
    {
        // Only the last attack, clicked with the pool already empty and dumped without a wait,
        // leaves the warning on screen; the earlier refused attack's warning is gone after its
        // three-second wait.
        string warned = Play.Start(Encounter + Attack + "click AttackButton\nclick EnemyPanel(Clone) 1\nwait 3\nclick AttackButton\nclick EnemyPanel(Clone) 1\nshow\n");
        // Just over a second later the prompt is back, and the refused attack has not cost the
        // turn.
        string after = Play.Do("wait 1.1\nshow\n");

        Assert.Contains("Info: Not enough action points.", warned);
        Assert.Contains("Info: Choose an action.", after);
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
    }

    [Fact]
    public void SkippingLetsTheCompanionAndTheSlimesActThenTheTurnComesBack()
    {
        string output = Play.Run(Encounter + Attack + "click SkipButton\nwait 15\nshow\n");

        Assert.Contains("DamageText(Clone): -3", output); // the companion's dagger on a slime
        // The slimes' attacks reach the hero, though the exact damage is not fixed here.
        Assert.True(Play.Hero.CurrentHP < 60);
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
        // Both pools are back at 5 once the turn returns, so points refill at the start of the
        // player's turn.
        Assert.Equal(new[] { 5, 5 }, Play.Hero.AvaiableUnitPoints);
    }

    [Fact]
    public void KillingEveryEnemyWinsExpAndEndsTheBattle()
    {
        // The final two-second wait lets the end of the battle play out before the screen is read.
        Play.Start(Encounter + Attack + Attack + "click SkipButton\nwait 15\n" + Attack + Attack + "wait 2\n");
        string output = Play.Do("show");

        Assert.Contains("Music: plays Peaceful", output);
        Assert.DoesNotContain("BattlePanel", output);
        Assert.Equal(BattleState.START, BattleHandler.Instance.state);
        // Ending the battle removes the slime clones from the scene.
        Assert.DoesNotContain(Host.SceneObjects(), o => o.name == "SlimeUnit(Clone)");
        Assert.Equal(2, Play.Hero.UnitLevel); // 2 x 30 exp over the 50 needed
        Assert.Equal(10, Play.Hero.UnitExp);
        Assert.Equal(PlayerControllerState.Walk, PlayerController.Instance.State);
        Assert.Equal(Vector3.zero, GameObject.FindWithTag("MainCamera").transform.position);
    }

    [Fact]
    public void EscapeEndsOnlyABattleThatAllowsIt()
    {
        // Seed 1 meets the escapable pack; the attack menu is opened and the second enemy only
        // selected before escaping, so that selection is left behind.
        string escaped = Play.Start(Encounter + "click AttackButton\nselect EnemyPanel(Clone) 2\nclick EscapeButton\nshow\n", seed: 1);
        Assert.Contains("Info: You got away safely.", escaped);
        Assert.Equal(BattleState.START, BattleHandler.Instance.state);
        // The next battle (the slime guard: one slime) starts, though the second slime was selected.
        Play.Do("wait 13\n");
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
        // Setting up the next battle with that leftover selection must raise no exception.
        Assert.Empty(Host.Exceptions);

        // With seed 2 the guard forbids escape, so the click leaves the battle at the player's
        // turn.
        Play.Start(Encounter + "click EscapeButton\n", seed: 2);
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
    }

    [Fact]
    public void LosingShowsGameOverStopsTimeAndDeletesTheSave()
    {
        string save = Path.Combine(Path.GetTempPath(), "rpg-lose-" + System.Guid.NewGuid().ToString("N"));
        // Quitting once writes SaveData.dat, so the later checks show that the defeat deletes it.
        Play.Run("quit\n", save);
        Assert.True(File.Exists(Path.Combine(save, "SaveData.dat")));

        Play.Start(Encounter, save, seed: 2);
        // At 1 HP any hit in the enemy turn is fatal.
        Play.Hero.Set("currentHP", 1);
        string output = Play.Do("click SkipButton\nwait 15\nshow");

        Assert.Contains("Info: You have been defeated...", output);
        Assert.Contains("GameoverPanel/Text: Game over", output);
        Assert.Equal(0, Time.timeScale);
        Assert.False(File.Exists(Path.Combine(save, "SaveData.dat")));

        // Quitting after the defeat must not write the save again.
        Application.Quit();
        Assert.False(File.Exists(Path.Combine(save, "SaveData.dat")));
    }

    [Fact]
    public void PoolsSplitStaminaByReactionAndSpendingEmptiesWholePools()
    {
        Unit unit = new Unit();
        int stamina = 0;

        // Reaction 3 splits 10 stamina into three pools: 10 / 3 is 3 with 1 left over, and the
        // extra point goes to the first pool, giving 4, 3, 3; stamina comes back as 10.
        Assert.Equal(new[] { 4, 3, 3 }, unit.UpdateAvaiablePoints(3, 10, ref stamina));
        Assert.Equal(10, stamina);
        int[] pools = { 4, 3, 3 };
        // Spending 5 empties whole pools from the front: the first pool's 4 is not enough, so the
        // second is emptied too, while stamina drops by the cost itself, 10 - 5 = 5.
        Assert.True(unit.SpendPoints(5, ref pools, ref stamina));
        Assert.Equal(new[] { 0, 0, 3 }, pools);
        Assert.Equal(5, stamina);
        // A cost of 6 is more than the 3 left in the pools, so the call returns false.
        Assert.False(unit.SpendPoints(6, ref pools, ref stamina));

        stamina = 2;
        // Reaction 0 yields no pools, and stamina keeps its earlier 2 instead of being set to 10.
        Assert.Empty(unit.UpdateAvaiablePoints(0, 10, ref stamina));
        Assert.Equal(2, stamina);
    }

    [Fact]
    public void DamageTakesDefenceArmourIgnoreAndNeverHeals()
    {
        Play.Start(Encounter);
        Unit hero = Play.Hero;
        Unit slime = BattleHandler.Instance.EnemyParty.Units[0];
        // The first slime starts at 16 HP; magical defence 5 and a 50 percent physical reduction
        // let each damage type be checked.
        slime.Set("magicalDefence", 5).Set("physicalDefencePercent", 50);

        Assert.False(slime.TakeDamage(8, 2, 0, WeaponType.Magic, hero)); // 8 - (5 - 2)
        Assert.Equal(11, slime.CurrentHP);
        Assert.False(slime.TakeDamage(1, 0, 2, WeaponType.Physical, hero)); // 1 - 2 is 0, then 2 more
        Assert.Equal(9, slime.CurrentHP);
        slime.Set("magicalDefencePercent", 100);
        Assert.False(slime.TakeDamage(8, 0, 0, WeaponType.Magic, hero)); // 100 percent blocks it all
        Assert.Equal(9, slime.CurrentHP);
        Assert.True(slime.TakeDamage(20, 9, 0, WeaponType.Physical, hero)); // 50 percent halves it
        // HP stops at 0 rather than going below it: 20 halved is 10 against 9 HP.
        Assert.Equal(0, slime.CurrentHP);
    }

    [Fact]
    public void CompanionsKillEndsTheBattleOnceAndTheChainStops()
    {
        Play.Start(Encounter, seed: 2);
        // At 3 HP the companion's 3-damage dagger kills the lone guard slime.
        BattleHandler.Instance.EnemyParty.Units[0].Set("currentHP", 3);
        Play.Do("click SkipButton\nwait 4\n");

        Assert.Equal(BattleState.START, BattleHandler.Instance.state);
        // The kill grants its 30 exp and ends the battle.
        Assert.Equal(30, Play.Hero.UnitExp);
        // Leaving the field and waiting must neither award the kill again nor change the battle
        // state.
        Play.Do("exit SlimeField\nwait 3\n");
        Assert.Equal(30, Play.Hero.UnitExp);
        Assert.Equal(BattleState.START, BattleHandler.Instance.state);
    }
}
