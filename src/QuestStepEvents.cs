/*
 * ScriptableObject that starts a quest by forwarding a QuestInfoSO's id to the global quest
 * events.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "QuestStepEvents", menuName = "Quest/QuestStepEvents")]
public class QuestStepEvents : ScriptableObject
{
    public void StartQuest(QuestInfoSO questSO)
    {
        GameEventsManager.Instance.questEvents.StartQuest(questSO.id);
    }
}
