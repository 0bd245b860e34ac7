/*
 * Editor-created asset holding an ordered array of dialogue lines, which callers read by index and
 * by count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewDialogue", menuName = "Dialogue/Dialogue")]

public class Dialogue : ScriptableObject
{
    [SerializeField] DialogueLine[] DialogueLines;

    public DialogueLine GetDialogueLine(int index)
    {
        return (DialogueLines[index]);
    }

    public int GetLenght()
    {
        return (DialogueLines.Length);
    }
}
