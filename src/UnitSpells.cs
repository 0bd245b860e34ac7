/*
 * Keeps a unit's spell list free of repeats: AddSpell appends a spell only if the same asset is
 * not already there, compared with ==.
 */
using System.Collections.Generic;

[System.Serializable]
public class UnitSpells
{
    public List<SpellSO> Spells = new();

    public void AddSpell(SpellSO spell)
    {
        if (!IsSpellInList(spell))
        {
            Spells.Add(spell);
        }
    }
    private bool IsSpellInList(SpellSO spell)
    {
        for (int i = 0; i < Spells.Count; i++)
        {
            if (Spells[i] == spell)
                return true;
        }
        return false;
    }
}
