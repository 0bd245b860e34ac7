/*
 * Activates a BoolState only when the player unit meets every listed upgrade-level requirement.
 */
using UnityEngine;

public class PlayerStatisticChecker : MonoBehaviour
{
    [SerializeField] private StatisticToCheck[] Requirements;

    public void SetBool(BoolState boolState)
    {
        Unit unit = PlayerUnit.Instance.AllyParty.PlayerUnit;

        bool isGetBool = false;
        for (int i=0; i < Requirements.Length; i++)
        {
            // Reset for each requirement, so after the loop it reflects only the last one checked;
            // the loop stops at the first failure.
            isGetBool = false;
            // Stat kinds other than these three count as unmet.
            switch (Requirements[i].StatToCheck)
            {
                case StatToChange.Discernment:
                    if (unit.unitUpgrade.Discrisment.Level >= Requirements[i].NeedLVL)
                    {
                        isGetBool = true;
                    }
                    break;
                case StatToChange.Reaction:
                    if (unit.unitUpgrade.Reaction.Level >= Requirements[i].NeedLVL)
                    {
                        isGetBool = true;
                    }
                    break;
                case StatToChange.MaxStamina:
                    if (unit.unitUpgrade.MaxStamina.Level >= Requirements[i].NeedLVL)
                    {
                        isGetBool = true;
                    }
                    break;
            }
            if (!isGetBool)
            {
                break;
            }
        }
        // With requirements Reaction 2 and MaxStamina 3 and a player at Reaction 2 and MaxStamina
        // 1, the second check fails and nothing is activated; an empty list also activates
        // nothing.
        if (isGetBool)
            boolState.Activate();
    }
}

[System.Serializable]
public class StatisticToCheck
{
    public StatToChange StatToCheck;
    public int NeedLVL;
}
