/*
 * Stores spells as their ids in a spell database and turns them back into the same spells in the
 * same order.
 */
using System.Collections.Generic;

[System.Serializable]
public class UnitSpellData
{
     public int[] SpellID;
    public UnitSpellData(List<SpellSO> spells, SpellDatabase database)
    {
        SpellID = new int[spells.Count];
        for (int i = 0; i < spells.Count; i++)
        {
            // The list order is kept, so spell i after loading is the spell that was at i when
            // saved.
            SpellID[i] = database.GetId[spells[i]];
        }
    }

    public List<SpellSO> LoadSpells(SpellDatabase database)
    {
        List<SpellSO> spells = new List<SpellSO>();
        for (int i = 0; i < SpellID.Length; i++)
        {
            spells.Add(database.GetSpell[SpellID[i]]);
        }
        return spells;
    }
}
