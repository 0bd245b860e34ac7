/*
 * Asset listing every UnitData from the Resources "units" folder. A unit's list position is its
 * ID, and AddItems also writes that ID into the asset's UnitID.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="NewDatabase", menuName = "Unit/UnitDatabase")]
public class UnitsDatabase : ScriptableObject
{
    public List<UnitData> Units;


    [ContextMenu("AddNew")]
    public void AddItems()
    {
        UnitData[] units = Resources.LoadAll<UnitData>("units");
        for (int i = 0; i < units.Length; i++)
        {
            if (!Units.Contains(units[i]))
            {
                // UnitID is set to Count before adding, which equals the index the unit receives;
                // for example, with 3 units listed the next one gets ID 3 at index 3.
                units[i].UnitID = Units.Count;
                Units.Add(units[i]);
            }
        }
    }

    [ContextMenu("ResetItems")]
    public void ResetItems()
    {
        // Rebuilding here leaves each asset's UnitID unchanged, while GetID returns the new list
        // position.
        Units.Clear();
        UnitData[] units = Resources.LoadAll<UnitData>("units");
        for (int i = 0; i < units.Length; i++)
        {
            Units.Add(units[i]);
        }
    }
    public int GetID(UnitData unit)
    {
        for (int i = 0; i < Units.Count; i++)
        {
            if (Units[i] == unit)
                return (i);
        }
        return (-1);
    }
}
