/*
 * Stores which Dialogue an NPC starts, hands it to the DialogueManager singleton, and saves or
 * restores that choice as JSON holding a database id.
 */
using UnityEngine;

public class NPCDialogue : StateObject, ISaveStateObject
{
    [SerializeField] private Dialogue currentDialogue;

    public void StartDialogue()
    {
        DialogueManager.Instance.StartDialogue(currentDialogue);
    }

    public void ChangeDialogue(Dialogue dialogue)
    {
        currentDialogue = dialogue;
    }

    public override void LoadState()
    {
        if (SaveManager.Instance.GetGameData() == null)//Si no exixte un guardado, regresa.
        {
            return;
        }
        if (SaveManager.Instance.GetGameData().StateObjectsData == null)
        {
            return;
        }
        // A missing save, state table or entry for this id leaves the serialized dialogue
        // unchanged.
        if (!SaveManager.Instance.GetGameData().StateObjectsData.GetStateByID.ContainsKey(id))
        {
                return;
        }

        NPCDialogueData stateData = JsonUtility.FromJson<NPCDialogueData>(SaveManager.Instance.GetGameData().StateObjectsData.GetStateByID[id]);

        
        // stateData.id is used directly as an index into database.Dialogues.
        currentDialogue = DialogueManager.Instance.database.Dialogues[stateData.id];
    }
    public override string GetState()
    {
        return JsonUtility.ToJson(new NPCDialogueData(DialogueManager.Instance.database.GetID(currentDialogue), ID));
    }
}
/// <summary>
/// JSON payload in which id is the dialogue's database id and NPCID is the object's ID.
/// </summary>
[System.Serializable]
public class NPCDialogueData
{
    public int id;
    public int NPCID;
    public NPCDialogueData(int id, int nPCID)
    {
        this.id = id;
        NPCID = nPCID;
    }
}
