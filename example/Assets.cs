// The game's assets as the editor would hold them: items, units, spells, enemy parties and the
// prefabs that the scenes instantiate. Assets live outside every scene.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Example.Inspector;

namespace Example
{
    public class Assets
    {
        public ItemDatabase Items = Asset<ItemDatabase>("Items");
        public UnitsDatabase Units = Asset<UnitsDatabase>("Units");
        public SpellDatabase Spells = Asset<SpellDatabase>("Spells");
        public Weapon Sword, Dagger, SlimeBite, SlimeSpit, MagicBolt;
        public ItemData SlimeGel, Herb;
        public ArmorItemSO Hat;
        public UnitData Hero, Companion, Slime;
        public EnemyPartySO Slimes, SlimeGuard;
        public EnemyAreaSO Meadow;
        public AudioClip[] Music = { Clip("Peaceful"), Clip("Combat") };
        public GameObject DamageText, EffectCell, PointCell, EnemyPanel, SpellCell, TargetCell, Answer;

        public Assets()
        {
            DamageText = Host.Prefab("DamageText");
            DamageText.AddComponent<TextMeshProUGUI>();
            EffectCell = Host.Prefab("EffectCell");
            EffectCell.AddComponent<Image>();
            Label("Duration", EffectCell.transform);
            PointCell = Host.Prefab("PointCell");
            PointCell.AddComponent<BattleCellActionUI>().pointsText = PointCell.AddComponent<TextMeshProUGUI>();
            EnemyPanel = Cell("EnemyPanel");
            SpellCell = Cell("SpellCell");
            TargetCell = Cell("TargetCell");
            Answer = Host.Prefab("Answer");
            Answer.AddComponent<Image>();
            Label("Text", Answer.transform);

            GameObject slash = Projectile("Slash");
            Sword = Weapon("Sword", 0, WeaponType.Physical, 12, 3, slash);
            Dagger = Weapon("Dagger", 1, WeaponType.Physical, 5, 3, slash);
            SlimeBite = Weapon("SlimeBite", 2, WeaponType.Physical, 6, 2, slash);
            SlimeSpit = Weapon("SlimeSpit", 3, WeaponType.Magic, 4, 2, slash);
            MagicBolt = Weapon("MagicBolt", 4, WeaponType.Magic, 15, 3, Projectile("Bolt"));
            SlimeGel = Item<ItemData>("SlimeGel", 5);
            Herb = Item<ItemData>("Herb", 6);
            Hat = Item<ArmorItemSO>("LeatherHat", 7).Set("Type", ArmorType.Hat).Set("physicalDefence", 1);
            Items.items = new ItemData[] { Sword, Dagger, SlimeBite, SlimeSpit, MagicBolt, SlimeGel, Herb, Hat };

            Hero = Unit("Hero", 0, 60, 10, 2, 10, 2, 2, 1, Sword, 0);
            Companion = Unit("Mira", 1, 40, 6, 1, 4, 1, 1, 1, Dagger, 0);
            Slime = Unit("Slime", 2, 16, 4, 1, 4, 1, 2, 0, SlimeBite, 30);
            Slime.Set("availableWeapon", new[] { SlimeBite, SlimeSpit });
            Slime.Set("drop", new[] { new UnitDrop { item = SlimeGel, count = 1, Chance = 50 }, new UnitDrop { item = Herb, count = 1, Chance = 50 } });
            Units.Units = new List<UnitData> { Hero, Companion, Slime };

            Slimes = Asset<EnemyPartySO>("Slimes").Set("canEscape", true);
            Slimes.partyString = Text("Names", "SlimesParty");
            Slimes.EnemyUnitData = new[] { Slime, Slime };
            SlimeGuard = Asset<EnemyPartySO>("SlimeGuard");
            SlimeGuard.partyString = Text("Names", "SlimeGuardParty");
            SlimeGuard.EnemyUnitData = new[] { Slime };
            Meadow = Asset<EnemyAreaSO>("Meadow");
            Meadow.FightChance = 20;
            Meadow.TimeToTick = 1;
            Meadow.partyTypes = new[] { Slimes, SlimeGuard };

            Slime.Set("availableActions", new UnitAction[] { Heal(), Act(Effect("Harden", true, 2, new EffectStat { stat = StatToChange.PhysicalDefence, amountToChangeStat = 2, PassiveEffect = true })) });

            AttackSpellSO fireBolt = Spell<AttackSpellSO>("FireBolt", 3);
            fireBolt.spellWeapon = MagicBolt;
            EffectSpellSO regeneration = Spell<EffectSpellSO>("Regeneration", 3);
            regeneration.effects = new BaseUnitEffectSO[]
            {
                Effect("Regeneration", true, 3, new EffectStat { stat = StatToChange.CurrentHp, amountToChangeStat = 4 }),
                Effect("Drowsiness", false, 2, new EffectStat { stat = StatToChange.Reaction, amountToChangeStat = -1, PassiveEffect = true, OnUnitTurnActivate = false }),
            };
            AuraSpikesSO spikes = Asset<AuraSpikesSO>("AuraSpikes");
            spikes.effect = Template<AuraSpikes>("AuraSpikes", true, 2, new EffectStat { amountToChangeStat = 5, OnUnitTurnActivate = false });
            CleansingEffectSO cleansing = Asset<CleansingEffectSO>("Cleansing");
            cleansing.effect = Template<CleansingEffect>("Cleansing", true, 1);
            cleansing.effect.Endless = true;
            RemoveEffectEffectSO wakeUp = Asset<RemoveEffectEffectSO>("WakeUp");
            wakeUp.effect = Template<RemoveEffect>("WakeUp", true, 1);
            wakeUp.effect.OneTimeUse = true;
            wakeUp.EffectName = "Drowsiness";
            Spell<EffectSpellSO>("AuraSpikes", 3).effects = new BaseUnitEffectSO[] { spikes };
            Spell<EffectSpellSO>("Cleansing", 2).effects = new BaseUnitEffectSO[] { cleansing };
            Spell<EffectSpellSO>("WakeUp", 2).effects = new BaseUnitEffectSO[] { wakeUp };
            Spells.spells = spells.ToArray();
            Spells.OnAfterDeserialize();
        }

        readonly List<SpellSO> spells = new List<SpellSO>();

        T Spell<T>(string name, int manaCost) where T : SpellSO
        {
            T spell = Asset<T>(name);
            spell.SpellDatabase = Spells;
            spell.SpellName = name;
            spell.SpellNameString = Text("Names", name);
            spell.SpellDescriptionString = Text("Names", name + "Info");
            spell.sprite = Sprite(name);
            spell.ManaCost = manaCost;
            spells.Add(spell);
            return spell;
        }

        // An effect as the inspector holds it inside its asset: a template that the asset copies.
        static T Template<T>(string name, bool positive, int duration, params EffectStat[] stats) where T : UnitEffect
        {
            T effect = (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            effect.EffectName = name;
            effect.EffectSprite = Sprite(name);
            effect.PositiveEffect = positive;
            effect.EffectLVL = 1;
            effect.stat = stats;
            effect.Duratation = duration;
            return effect;
        }

        static UnitEffectSO Effect(string name, bool positive, int duration, params EffectStat[] stats)
        {
            UnitEffectSO asset = Asset<UnitEffectSO>(name);
            asset.effect = Template<UnitEffect>(name, positive, duration, stats);
            return asset;
        }

        static HealAction Heal()
        {
            HealAction heal = Asset<HealAction>("SlimeHeal");
            heal.ActionPointCost = 2;
            heal.HealPoints = 5;
            return heal;
        }

        static UnitEffectActivateAction Act(BaseUnitEffectSO effect)
        {
            UnitEffectActivateAction action = Asset<UnitEffectActivateAction>("SlimeHarden");
            action.ActionPointCost = 2;
            action.effect = effect;
            return action;
        }

        T Item<T>(string name, int id) where T : ItemData
        {
            T item = Asset<T>(name);
            item.Id = id;
            item.Sprite = Sprite(name);
            item.NameLocalizedString = Text("Names", name);
            return item;
        }

        Weapon Weapon(string name, int id, WeaponType type, int damage, int cost, GameObject projectile)
        {
            Weapon weapon = Item<Weapon>(name, id);
            weapon.WeaponType = type;
            weapon.PointsCost = cost;
            weapon.ProjectilePrefab = projectile;
            return weapon.Set("damage", damage);
        }

        // A projectile whose animation ends (OnEndAttack) a moment after it appears.
        GameObject Projectile(string name)
        {
            GameObject prefab = Host.Prefab(name);
            prefab.AddComponent<SpriteRenderer>();
            prefab.AddComponent<WeaponProjectile>();
            prefab.AddComponent<Animator>().AddEvent(null, 0.3f, "OnEndAttack");
            return prefab;
        }

        UnitData Unit(string name, int id, int hp, int stamina, int reaction, int aura, int discernment, int physicalDefence, int magicalDefence, Weapon weapon, int exp)
        {
            UnitData data = Asset<UnitData>(name);
            data.UnitID = id;
            data.Set("unitName", name).Set("unitNameString", Text("Names", name)).Set("unitPrefab", BattlePrefab(name))
                .Set("unitLevel", 1).Set("unitExp", exp)
                .Set("currentHP", hp).Set("maxHP", hp).Set("stamina", stamina).Set("maxStamina", stamina).Set("reaction", reaction)
                .Set("aura", aura).Set("maxAura", aura).Set("physicalDefence", physicalDefence).Set("magicalDefence", magicalDefence);
            data.discernment = discernment;
            data.UnitEquipment.BaseWeapon = weapon;
            data.UnitEquipment.EquipWeapon(weapon);
            data.Set("availableWeapon", new[] { weapon });
            UnitUpgrade upgrade = data.unitUpgrade;
            int[] gains = { 10, 2, 1, 2, 1, 1, 1, 5, 5 };
            UnitUpgradeStat[] stats = { upgrade.MaxHP, upgrade.MaxStamina, upgrade.Reaction, upgrade.MaxAura, upgrade.Discrisment,
                upgrade.PhysicalDefence, upgrade.MagicDefence, upgrade.PhysicalDefencePercent, upgrade.MagicDefencePercent };
            for (int i = 0; i < stats.Length; i++)
            {
                stats[i].Level = 1;
                stats[i].Set("valueToAdd", gains[i]);
            }
            return data;
        }

        // The unit as it stands in battle: sprite, animator with its death event, slide point.
        GameObject BattlePrefab(string name)
        {
            GameObject prefab = Host.Prefab(name + "Unit");
            prefab.AddComponent<SpriteRenderer>();
            Animator animator = prefab.AddComponent<Animator>();
            animator.AddEvent("UnitDeadActivate", 0.5f, "UnitDeadEnd");
            prefab.AddComponent<BattleUnit>().Set("SliderPoint", Obj("SliderPoint", prefab.transform).transform)
                .Set("UnitHUDSprite", Sprite(name)).Set("animator", animator).Set("DamageTextPrefab", DamageText)
                .Set("PhysicalDamageColor", new Color(1, 1, 1, 1)).Set("MagicDamageColor", new Color(0.5f, 0.5f, 1, 1))
                .Set("HealColor", new Color(0, 1, 0, 1));
            return prefab;
        }
    }
}
