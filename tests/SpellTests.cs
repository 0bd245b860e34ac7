/*
 * Checks spells cast from the battle's spell menu and the unit effects they leave on the hero:
 * mana cost, healing each turn, stat changes undone when an effect ends, recasts that do not
 * stack, damage reflection, cleansing and removal by name. Battle opens the menu after the
 * encounter, while EndTurn leaves the menu, skips, and waits through the other side's actions so
 * that the next turn's effects apply. The last tests build UnitEffect objects directly and add
 * them to the hero, to reach cases that no spell covers.
 */
using System.Linq;
using Example;
using Xunit;

// Spells and unit effects in the player's turn. Spell cells: 1 Fire Bolt, 2 Regeneration (with
// Drowsiness), 3 Aura Spikes, 4 Cleansing, 5 Wake Up.
public class SpellTests
{
    const string Battle = "enter SlimeField\nwait 10\nclick SpellsButton\n";
    const string EndTurn = "click BackButton\nclick SkipButton\nwait 15\n";

    /// <summary>
    /// FirstOrDefault gives null once no active effect has the name, which is how the tests see
    /// that an effect has ended.
    /// </summary>
    static UnitEffect Effect(string name) => Play.Hero.UnitActivedEffects.FirstOrDefault(e => e.EffectName == name);

    [Fact]
    public void SpellsMenuListsTheHerosSpellsAndSelectionFillsTheTooltip()
    {
        // Selecting a cell without clicking fills the tooltip, and moving the selection to the
        // back button clears it.
        string listed = Play.Start(Battle + "select SpellCell(Clone) 2\nshow\n");
        string away = Play.Do("select BackButton\nshow\n");

        // One name line per spell cell: five spells are listed.
        Assert.Equal(5, listed.Split('\n').Count(l => l.Contains("SpellCell(Clone)/Name")));
        Assert.Contains("Tooltip/Name: Regeneration", listed);
        Assert.Contains("Tooltip/Description: Heals 4 HP each turn", listed);
        Assert.DoesNotContain("Tooltip", away);
    }

    [Fact]
    public void EffectSpellSpendsManaHealsEachTurnAndUndoesItsStatsAtTheEnd()
    {
        string cast = Play.Start(Battle + "click SpellCell(Clone) 2\nshow\n");
        // The cast empties the shown mana pool, and the effect starts at three turns.
        Assert.Contains("ManaPoints/PointCell(Clone): 0", cast);
        Assert.Contains("PlayerHUD/Effects/EffectCell(Clone)/Duration: 3", cast);
        // Drowsiness lowers Reaction from 2 to 1 while it lasts.
        Assert.Equal(1, Play.Hero.Reaction); // Drowsiness

        // At 40 of 60 HP the heal has room to show.
        Play.Hero.Set("currentHP", 40);
        string turn = Play.Do(EndTurn + "show\n");
        Assert.Contains("DamageText(Clone): +4", turn);
        // One turn brings the duration down from 3 to 2.
        Assert.Equal(2, Effect("Regeneration").Duratation);

        Play.Do(EndTurn);
        // After the second turn Drowsiness has ended and its stat change is undone.
        Assert.Null(Effect("Drowsiness"));
        Assert.Equal(2, Play.Hero.Reaction);

        // A stat that is not passive was never applied, so the end leaves it as it is.
        UnitEffect focus = new UnitEffect("Focus", null, new[] { new EffectStat { stat = StatToChange.Reaction, amountToChangeStat = 1 } }, 1, false, Play.Hero, true, 1, false);
        Play.Hero.AddEffect(focus);
        focus.OnEffectEnd();
        Assert.Equal(2, Play.Hero.Reaction);
    }

    [Fact]
    public void CastingTwiceKeepsTheLongerDurationWithoutStackingAndTheBattlesEndEndsBoth()
    {
        Play.Start(Battle + "click SpellCell(Clone) 2\n" + EndTurn + "click SpellsButton\nclick SpellCell(Clone) 2\n");

        // The duration is reset to 3 rather than added to, and a count of 2 means Regeneration and
        // Drowsiness each appear once.
        Assert.Equal(3, Effect("Regeneration").Duratation);
        Assert.Equal(2, Play.Hero.UnitActivedEffects.Count);
        // Reaction 1 shows that Drowsiness's change was not applied a second time.
        Assert.Equal(1, Play.Hero.Reaction);

        // At 1 HP each slime dies to a single hit, so the attack and the turn that follows end the
        // battle.
        foreach (Unit slime in BattleHandler.Instance.EnemyParty.Units) slime.Set("currentHP", 1);
        Play.Do("click BackButton\nclick AttackButton\nclick EnemyPanel(Clone) 1\nwait 3\nclick SkipButton\nwait 5\n");
        Assert.Equal(BattleState.START, BattleHandler.Instance.state);
        Assert.Empty(Play.Hero.UnitActivedEffects);
        // The end of the battle clears both effects and restores Reaction.
        Assert.Equal(2, Play.Hero.Reaction);
    }

    [Fact]
    public void NotEnoughManaCastsNothing()
    {
        Play.Start(Battle + "click SpellCell(Clone) 2\nclick SpellCell(Clone) 3\nclick SpellCell(Clone) 4\n");

        // Cleansing, the third cast, finds too little mana left and is not added.
        Assert.Null(Effect("Cleansing"));
        Assert.Equal(4, Play.Hero.Aura); // 10 less two casts of 3
    }

    [Fact]
    public void AuraSpikesReflectsEachHitUntilItsChargesAreGone()
    {
        Play.Start(Battle + "click SpellCell(Clone) 3\n");
        Unit slime = BattleHandler.Instance.EnemyParty.Units[0];
        int hp = slime.CurrentHP;

        // Each 1-damage hit on the hero reflects 5 to the slime and uses one charge.
        Play.Hero.TakeDamage(1, 0, 0, WeaponType.Physical, slime);
        Assert.Equal(hp - 5, slime.CurrentHP);
        Assert.Equal(1, Effect("AuraSpikes").Duratation);

        Play.Hero.TakeDamage(1, 0, 0, WeaponType.Physical, slime);
        Play.Hero.TakeDamage(1, 0, 0, WeaponType.Physical, slime);
        Assert.Null(Effect("AuraSpikes"));
        // Two charges give two reflections of 5, so the third hit, made after the effect is gone,
        // reflects nothing: 10 in all.
        Assert.Equal(hp - 10, slime.CurrentHP);
    }

    [Fact]
    public void CleansingEndsNegativeEffectsNowAndWhenAddedLater()
    {
        // Cleansing ends Drowsiness at once, which restores Reaction to 2, and leaves Regeneration
        // in place.
        Play.Start(Battle + "click SpellCell(Clone) 2\nclick SpellCell(Clone) 4\n");
        Assert.Null(Effect("Drowsiness"));
        Assert.NotNull(Effect("Regeneration"));
        Assert.Equal(2, Play.Hero.Reaction);

        // With Cleansing still active, the Drowsiness that comes with the second Regeneration is
        // removed as soon as it is added.
        Play.Do(EndTurn + "click SpellsButton\nclick SpellCell(Clone) 2\n");
        Assert.Null(Effect("Drowsiness"));
        Assert.NotNull(Effect("Cleansing"));
    }

    [Fact]
    public void RemoveEffectEndsTheNamedEffectAtOnce()
    {
        // Wake Up removes Drowsiness by name and does not stay as an effect itself.
        Play.Start(Battle + "click SpellCell(Clone) 2\nclick SpellCell(Clone) 5\n");

        Assert.Null(Effect("Drowsiness"));
        Assert.Null(Effect("WakeUp"));
        Assert.NotNull(Effect("Regeneration"));
    }

    [Fact]
    public void AttackSpellHitsTheChosenEnemyAndTheTurnGoesOn()
    {
        string targets = Play.Start(Battle + "click SpellCell(Clone) 1\nshow\n");
        string hit = Play.Do("click TargetCell(Clone) 1\nwait 3\nshow\n");

        // One target cell per slime in the pack.
        Assert.Equal(2, targets.Split('\n').Count(l => l.Contains("TargetCell(Clone)/Name: Slime")));
        Assert.Contains("DamageText(Clone): -15", hit);
        // 16 - 15 leaves the slime at 1 HP.
        Assert.Contains("EnemyHUD/HP: HP:1/16", hit);
        Assert.Contains("ManaPoints/PointCell(Clone): 0", hit);
        Assert.Equal(BattleState.PLAYERTURN, BattleHandler.Instance.state);
    }

    [Fact]
    public void EndlessEffectsKeepTheirDurationAndOneTimeEffectsAreNeverStored()
    {
        Play.Start(Battle);
        Unit hero = Play.Hero;
        hero.AddEffect(new UnitEffect("Ward", null, new[] { new EffectStat { stat = StatToChange.CurrentHp, amountToChangeStat = 1 } }, 2, false, hero, true, 1, true));
        hero.AddEffect(new UnitEffect("Burst", null, new EffectStat[0], 1, true, hero, true, 1, false));

        // The endless Ward keeps its duration of 2 after activation, and the one-time Burst is
        // never kept in the list.
        hero.ActivateEffects();
        Assert.Equal(2, Effect("Ward").Duratation);
        Assert.Null(Effect("Burst"));
    }
}
