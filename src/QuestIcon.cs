/*
 * Shows the start marker when its quest can start at this point and the finish marker when it can
 * finish here; every other case hides both.
 */
using UnityEngine;

public class QuestIcon : MonoBehaviour
{
    [SerializeField] private GameObject canStartIcon;
    [SerializeField] private GameObject canFinishIcon;

    public void SetState(QuestState newState, bool startPoint, bool finishPoint)
    {
        canStartIcon.SetActive(newState == QuestState.CAN_START && startPoint);
        canFinishIcon.SetActive(newState == QuestState.CAN_FINISH && finishPoint);
    }
}
