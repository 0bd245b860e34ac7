/*
 * Asset that collects every Dialogue asset from the Resources "dialogue" folder into a list, and
 * uses each entry's position in that list as its ID.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDatabase", menuName = "Dialogue/Database")]
public class DialogueDatabase : ScriptableObject
{
    public List<Dialogue> Dialogues;


    [ContextMenu("AddNew")]
    public void AddItems()
    {
        Dialogue[] dialogues = Resources.LoadAll<Dialogue>("dialogue");
        for (int i = 0; i < dialogues.Length; i++)
        {
            // Contains skips assets that are already listed, so existing positions and their IDs
            // stay stable.
            if (!Dialogues.Contains(dialogues[i]))
            {
                Dialogues.Add(dialogues[i]);
            }
        }
    }

    [ContextMenu("ResetItems")]
    public void ResetItems()
    {
        // Clearing first rebuilds the list in load order, so an asset's position, and its ID, can
        // change.
        Dialogues.Clear();
        Dialogue[] dialogues = Resources.LoadAll<Dialogue>("dialogue");
        for (int i = 0; i < dialogues.Length; i++)
        {
            Dialogues.Add(dialogues[i]);
        }
    }
    public int GetID(Dialogue dialogue)
    {
        for (int i = 0; i < Dialogues.Count; i++)
        {
            if (Dialogues[i] == dialogue)
                return (i);
        }
        return (-1);
    }
}
