using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="NewDatabase", menuName = "Unit/UnitDatabase")]
public class UnitsDatabase : ScriptableObject
{
    public List<UnitData> Units;


    /// <summary>
    /// Editor context action: appends unit assets found under a Resources "units" folder that are
    /// not yet listed, giving each the next index as UnitID.
    /// </summary>
    [ContextMenu("AddNew")]
    public void AddItems()
    {
        UnitData[] dialogues = Resources.LoadAll<UnitData>("units");
        for (int i = 0; i < dialogues.Length; i++)
        {
            if (!Units.Contains(dialogues[i]))
            {
                dialogues[i].UnitID = (int)Units.Count;
                Units.Add(dialogues[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds the list in load order without reassigning UnitID, so stored IDs may no longer
    /// equal list positions.
    /// </summary>
    [ContextMenu("ResetItems")]
    public void ResetItems()
    {
        Units.Clear();
        UnitData[] dialogues = Resources.LoadAll<UnitData>("units");
        for (int i = 0; i < dialogues.Length; i++)
        {
            Units.Add(dialogues[i]);
        }
    }
    /// <summary>
    /// Returns the list index, or -1 when the asset is not listed.
    /// </summary>
    public int GetID(UnitData dialogue)
    {
        for (int i = 0; i < Units.Count; i++)
        {
            if (Units[i] == dialogue)
                return (i);
        }
        return (-1);
    }
}
