/*
 * Spell assets are indexed by their array position. After deserialization both maps are rebuilt,
 * so a spell gives its id and an id gives its spell.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDatabase", menuName = "Inventory/SpellDatabase")]
public class SpellDatabase : ScriptableObject, ISerializationCallbackReceiver
{
    public SpellSO[] spells;
    public Dictionary<SpellSO, int> GetId = new();
    public Dictionary<int, SpellSO> GetSpell = new();
    /// <summary>
    /// A spell listed twice makes Dictionary.Add throw, because keys in both maps must be unique.
    /// </summary>
    public void OnAfterDeserialize()
    {
        GetId = new();
        GetSpell = new();
        for (int i = 0; i < spells.Length; i++)
        {
            GetId.Add(spells[i], i);
            GetSpell.Add(i, spells[i]);
        }
    }

    public void OnBeforeSerialize()
    {
        
    }
}
