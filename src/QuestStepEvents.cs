using UnityEngine;

[CreateAssetMenu(fileName = "QuestStepEvents", menuName = "Quest/QuestStepEvents")]
public class QuestStepEvents : ScriptableObject
{
    public void StartQuest(QuestInfoSO questSO)
    {
        // The found QuestManager is not used further.
        var QuestManager = FindObjectOfType<QuestManager>();
    }
}
