/*
 * Fills a grid with the player unit's spells and routes clicks on them. An attack spell swaps the
 * grid for one cell per enemy, and clicking an enemy casts that spell on it. Any other spell is
 * cast on the player unit at once. Hovering a spell cell fills the battle tooltip, and leaving it
 * clears the tooltip. Start creates the cell collections, so ShowSpells must not run before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpellsUI : MonoBehaviour
{
    [SerializeField]
    private GameObject SpellPrefab;
    [SerializeField]
    private Transform GridParent;
    [SerializeField]
    private GameObject BattleUnitCellPrefab;

    /// <summary>
    /// Spell cells created by the last ShowSpells, paired with their spells; enemy target cells are
    /// not added here.
    /// </summary>
    private List<GameObject> CellsGameObjects;
    private Dictionary<GameObject, SpellSO> cellsObjects;

    private void Start()
    {
        cellsObjects = new();
        CellsGameObjects = new();
    }
    public void ShowSpells()
    {
        CellsGameObjects.Clear();
        cellsObjects.Clear();
        List<SpellSO> battleSpells = Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.UnitSpells.Spells;

        ClearSpells();
        for (int i = 0; i < battleSpells.Count; i++)
        {
            CreateCell(battleSpells[i]);
        }
    }
    private void ClearSpells()
    {
        // Destroy is deferred to the end of the frame, so childCount stays fixed while the loop
        // walks the old children.
        for (int i = 0; i < GridParent.childCount; i++)
        {
            Destroy(GridParent.GetChild(i).gameObject);
        }
    }
    private void CreateCell(SpellSO spell)
    {
        GameObject go = Instantiate(SpellPrefab, GridParent);
        BattleUICell cellUI = go.GetComponent<BattleUICell>();

        cellUI.Image.sprite = spell.sprite;

        cellUI.LocalString.StringReference = spell.SpellNameString;
        spell.SpellNameString.RefreshString();

        cellUI.SetSpellSettings(spell);

        cellUI.Button.onSelectAction += () => Singleton<BattleTooltipUI>.Instance.FillObjectData
            (spell.SpellNameString, spell.SpellDescriptionString,spell.sprite);

        cellUI.Button.onDeselectAction += () => Singleton<BattleTooltipUI>.Instance.DeselectTooltip();

        // Only attack spells need a target, so they open the enemy list instead of casting.
        if (spell is AttackSpellSO)
        {
            cellUI.Button.onClick.AddListener(() =>
            {
                CreateUnitsCells(spell);
                Singleton<BattleTooltipUI>.Instance.DeselectTooltip();
            });
        }
        else
        {
            cellUI.Button.onClick.AddListener(() =>
            {
                spell.CastSpell(Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit);
            });
        }

        CellsGameObjects.Add(go);
        cellsObjects.Add(go, spell);
    }
    private void CreateUnitsCells(SpellSO spell)
    {
        ClearSpells();
        // Target cells follow EnemyParty order, so the loop index is the id later used to
        // highlight that enemy.
        for (int i = 0; i < Singleton<BattleHandler>.Instance.EnemyParty.Units.Count; i++)
        {
            CreateEnemyInfoPanel(Singleton<BattleHandler>.Instance.EnemyParty.Units[i], spell, i);
        }
    }

    private void CreateEnemyInfoPanel(Unit unit, SpellSO spell, int id)
    {
        GameObject go = Instantiate(BattleUnitCellPrefab, GridParent);
        AttackSpellSO AttackSpell = spell as AttackSpellSO;
        BattleUICell cellUI = go.GetComponent<BattleUICell>();
        cellUI.LocalString.StringReference = unit.UnitNameString;

        unit.UnitNameString.RefreshString();

        cellUI.Image.sprite = unit.BattleUnit.UnitHUDSprite;

        SelectableButton cellButton = go.GetComponent<SelectableButton>();
        // Only the first enemy cell starts selected.
        if (id == 0)
        {
            cellButton.Select();
        }
        // AttackSpell comes from an as cast; it is non-null because this path is only reached from
        // the attack-spell branch.
        cellButton.onClick.AddListener(() => AttackSpell.CastAttackSpell(Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit, unit));


        cellButton.onClick.AddListener(() => Singleton<BattleHandler>.Instance.ui.ClearTargetEnemies());
        cellButton.onSelectAction += () => Singleton<BattleHandler>.Instance.SelectBattleUnit(id, Singleton<BattleHandler>.Instance.EnemyParty);
    }
}
