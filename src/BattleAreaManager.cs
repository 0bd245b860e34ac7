/*
 * Rolls random encounters while the player walks inside enemy areas. Triggers push areas onto a
 * list, and the area added last sets the tick interval and the parties. A coroutine started in
 * Start loops forever: it rolls once per tick while the list is not empty and the battle state is
 * START, and otherwise waits baseTick seconds. Each miss raises the chance by 5, and a started
 * battle resets it to the area's value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleAreaManager : Singleton<BattleAreaManager>
{
    [SerializeField] List<EnemyAreaSO> selectedArea;
    EnemyParty battleInParty;

    int fightChance;

    int baseTick = 5;

    /// <summary>
    /// The most recently added area is the active one.
    /// </summary>
    EnemyAreaSO selectedAreaSO { get => selectedArea[selectedArea.Count - 1]; }

    private void Start()
    {
        StartCoroutine(TickUpdate());
    }

    public void AddArea(EnemyAreaSO area)
    {
        selectedArea.Add(area);
        fightChance = area.FightChance;
    }

    public void DeselectArea(EnemyAreaSO area)
    {
        selectedArea.Remove(area);
    }

    private IEnumerator TickUpdate()
    {
        while (true)
        {
            if (selectedArea.Count != 0 && Singleton<BattleHandler>.Instance.state == BattleState.START)
            {
                OnTickEnd();
                yield return new WaitForSeconds(selectedAreaSO.TimeToTick);
            }
            else
            {
                yield return new WaitForSeconds(baseTick);
            }
        }
    }

    private void OnTickEnd()
    {
        if (Singleton<PlayerController>.Instance.State != PlayerControllerState.Walk)
            return;
        // Random.Range(0, 100) gives 0 to 99, so a chance of 10 wins 10 rolls in 100; misses raise
        // it to 15, then 20, and so on.
        if (Random.Range(0, 100) < fightChance)
        {
            if (battleInParty != null)
            {
                Destroy(battleInParty);
            }
            int rndParty = Random.Range(0, selectedAreaSO.partyTypes.Length);
            battleInParty = gameObject.AddComponent<EnemyParty>();
            battleInParty.SetData(selectedAreaSO.partyTypes[rndParty]);
            battleInParty.StartBattle();
            fightChance = selectedAreaSO.FightChance;
        }
        else
        {
            fightChance += 5;
        }
    }
}
