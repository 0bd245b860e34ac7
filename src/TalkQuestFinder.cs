/*
 * Looks through the direct children of questsStepsParent and calls Talk on every TalkQuestStep
 * whose talkID matches the given id. Deeper descendants are not searched.
 */
using UnityEngine;

public class TalkQuestFinder : MonoBehaviour
{
    [SerializeField] private Transform questsStepsParent;

    public void FinishTalkQuest(string talkID)
    {
        for (int i = 0; i < questsStepsParent.childCount; i++)
        {
            // Children without a TalkQuestStep are skipped.
            if (questsStepsParent.GetChild(i).GetComponent<TalkQuestStep>())
            {
                var talkQuestStep = questsStepsParent.GetChild(i).GetComponent<TalkQuestStep>();
                if (talkQuestStep.talkID == talkID)
                {
                    talkQuestStep.Talk();
                }
            }
        }
    }
}
