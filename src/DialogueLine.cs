/*
 * Serialized data for one dialogue line: text, speaker, event and answers.
 */
using UnityEngine.Localization;

[System.Serializable]
public class DialogueLine
{
    public LocalizedString dialogueLocalizedString;
    
    public Speaker speaker;
    public GameEvent dialogueEvent;

    public DialogueAnswer[] answers;
}
