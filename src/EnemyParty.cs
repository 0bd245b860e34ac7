/*
 * Enemy side of a battle, filled from an EnemyPartySO. SetData loads the data and empties the unit
 * list, InitEnemies creates the units, and each loss adds experience that GetExp reports.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class EnemyParty: Party
{
    [SerializeField] private UnitData[] EnemyUnitData;
    [SerializeField] private bool canEscape;
    public bool CanEscape{get { return canEscape; }}
    

    private int GainedExp;

    public EnemyParty(EnemyPartySO enemyPartySO)
    {
        EnemyUnitData = enemyPartySO.EnemyUnitData;
        partyString = enemyPartySO.partyString;
    }

    public void SetData(EnemyPartySO enemyPartySO)
    {
        EnemyUnitData = enemyPartySO.EnemyUnitData;
        partyString = enemyPartySO.partyString;
        canEscape = enemyPartySO.CanEscape;
        units = new List<Unit>();
    }

    public void InitEnemies()
    {
        int max_index;
        // At most four enemies are created: six entries yield units 0–3, and each unit receives
        // its list index as id.
        if (EnemyUnitData.Length > 4)
        {
            max_index = 4;
        }
        else
            max_index = EnemyUnitData.Length;

        for (int i = 0; i < max_index; i++)
        {
            Units.Add(new EnemyUnit(EnemyUnitData[i], i, this));
        }
    }

    public void StartBattle()
    {
        BattleHandler.Instance.StartBattle(this);
    }

    public override void UnitLost(int Id)
    {
        // Experience is read before the base call removes the unit, since afterwards Id would
        // point to a different unit.
        GainedExp += Units[Id].UnitExp;
        base.UnitLost(Id);
    }

    public int GetExp()
    {
        return GainedExp;
    }



}
