/*
 * Quest step completed by talking: either a Player-tagged collider entering the trigger or a call
 * to Talk finishes it. Its state string is the talked flag, and each change sends that string and
 * a localized status to ChangeState. SetQuestStepState restores a saved flag and finishes the step
 * again when the flag is true.
 */
using UnityEngine;
using UnityEngine.Localization;

public class TalkQuestStep : QuestStep
{
    public string talkID;
    public LocalizedString ObjectString;
    bool isTalk;
    // Start is called before the first frame update
    private void Start()
    {
        // A fail step publishes no status on start, and Talk follows the same rule; the trigger
        // publishes regardless.
        if (isFailQuestStep == false)
        {
            UpdateState();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            FinishQuestStep();
            isTalk = true;
            UpdateState();
        }
    }

    public void Talk()
    {
        isTalk = true;
        FinishQuestStep();
        if (isFailQuestStep == false)
        {
            UpdateState();
        }
    }

    private void UpdateState()
    {
        // bool.ToString gives "True" or "False", the form Boolean.Parse reads back in
        // SetQuestStepState and GetStatus.
        string state = isTalk.ToString();
        LocalizedString ObjectDescription = new LocalizedString("Quests", "TalkQuestKey");
        ObjectDescription.Add("objectToTalk", ObjectString);

        string status = ObjectDescription.GetLocalizedString();
        ChangeState(state, status);
    }

    protected override void SetQuestStepState(string state)
    {
        this.isTalk = System.Boolean.Parse(state);
        if (isTalk)
            FinishQuestStep();
        UpdateState();
    }

    public override string GetStatus(string state)
    {
        LocalizedString status;
        if (bool.Parse(state))
        {
            LocalizedString ObjectDescription = new LocalizedString("Quests", "TalkQuestKey");
            ObjectDescription.Add("objectToTalk", ObjectString);
            status = ObjectDescription;
        }
        else
        {
            LocalizedString ObjectDescription = new LocalizedString("Quests", "TalkQuestKey");
            ObjectDescription.Add("objectToTalk", ObjectString);
            status = ObjectDescription;
        }
        return status.GetLocalizedString();
    }
}
