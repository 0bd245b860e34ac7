/*
 * Base for one side of a battle, holding its unit list and localized name; units are identified by
 * their index in that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public abstract class Party : MonoBehaviour
{
    [SerializeField]
    protected LocalizedString partyString;
    [SerializeField]
    protected List<Unit> units;
    public int SelectedUnit;

    public List<Unit> Units
    {
        get { return units; }
    }

    public LocalizedString PartyString
    {
        get { return partyString; }
    }

    public Party()
    {
        units = new List<Unit>();
    }

    public void RemoveUnit(int id)
    {
        this.Units.RemoveAt(id);
    }
    public virtual void UnitLost(int Id)
    {
        RemoveUnit(Id);
    }
    /// <summary>
    /// True when no unit has positive HP, which includes an empty list.
    /// </summary>
    public bool IsAllUnitsLost()
    {
        for (int i=0; i< Units.Count; i++)
        {
            if (Units[i].CurrentHP > 0)
            {
                return false;
            }
        }
        return true;
    }

    public int GetUnitID(Unit unit)
    {
        for (int i = 0; i< Units.Count; i++)
        {
            if(Units[i] == unit)
            {
                return i;
            }
        }
        // A unit that is not in the list also yields 0, the same result as the first unit.
        return 0;
    }

    public void ClearUnits()
    {
        // Removes from the end so the remaining indices stay valid during the loop.
        for(int i = Units.Count - 1; i >= 0; i--)
        {
            Units.RemoveAt(i);
        }
    }
}
