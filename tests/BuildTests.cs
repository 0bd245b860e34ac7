using Example;
using UnityEngine;
using Xunit;

public class BuildTests
{
    // A weapon hit goes through the target's defence as Unit.TakeDamage rules, and a killing hit
    // reports the death.
    [Fact]
    public void WeaponHitTakesDefenceAndArmourIgnoreIntoAccount()
    {
        Play.Run("enter SlimeField\nwait 30\n");
        Unit hero = PlayerUnit.Instance.AllyParty.PlayerUnit;
        Unit slime = BattleHandler.Instance.EnemyParty.Units[0];
        Weapon axe = ScriptableObject.CreateInstance<Weapon>();
        axe.WeaponType = WeaponType.Physical;
        axe.Set("damage", 12).Set("armorIgnore", 1).Set("armorIgnoreDamage", 2);

        // Slime: 16 HP, physical defence 2. 12 - (2 - 1) + 2 = 13.
        Assert.False(axe.Attack(hero, ref slime));
        Assert.Equal(3, slime.CurrentHP);
        Assert.True(axe.Attack(hero, ref slime));
        Assert.Equal(0, slime.CurrentHP);
    }
}
