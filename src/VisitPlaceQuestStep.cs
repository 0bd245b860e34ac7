/*
 * Quest step finished when a Player-tagged collider enters its circle trigger. Its state string is
 * the visited flag, and each change sends that string with a localized status to ChangeState,
 * using the visited key once the flag is set and the pending key before that. Start publishes the
 * current status after the base class's Start, and GetStatus rebuilds the text from a saved string
 * without changing the step.
 */
using UnityEngine;
using UnityEngine.Localization;

[RequireComponent(typeof(CircleCollider2D))]
public class VisitPlaceQuestStep : QuestsStepsOnOneScene
{
    bool isVisited;
    [SerializeField] LocalizedString PlaceName;

    protected override void Start()
    {
        base.Start();
        UpdateState();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            FinishQuestStep();
            isVisited = true;
            string state = isVisited.ToString();
            // The visited key differs from the pending key, so the status text changes once the
            // player arrives.
            LocalizedString placeV = new LocalizedString("Quests", "VisitedPlaceQuestKey");
            placeV.Add("placeName", PlaceName);

            string status = placeV.GetLocalizedString();
            ChangeState(state, status);
        }
    }

    private void UpdateState()
    {
        string state = isVisited.ToString();
        // Makes the same key choice as GetStatus, but from the live flag; for example, false picks
        // VisitPlaceQuestKey.
        LocalizedString place = new LocalizedString("Quests", isVisited ? "VisitedPlaceQuestKey" : "VisitPlaceQuestKey");
        place.Add("placeName", PlaceName);

        string status = place.GetLocalizedString();
        ChangeState(state, status);
    }

    protected override void SetQuestStepState(string state)
    {
        // Restoring a visited state finishes the step again, then republishes its status.
        isVisited = bool.Parse(state);
        if (isVisited)
            FinishQuestStep();
        UpdateState();
    }

    public override string GetStatus(string state)
    {
        LocalizedString status;
        // bool.Parse accepts only true or false, ignoring case and surrounding white space, and
        // throws on anything else.
        if (bool.Parse(state))
        {
            LocalizedString place = new LocalizedString("Quests", "VisitedPlaceQuestKey");
            place.Add("placeName", PlaceName);
            status = place;
        } else
        {
            LocalizedString place = new LocalizedString("Quests", "VisitPlaceQuestKey");
            place.Add("placeName", PlaceName);
            status = place;
        }
        return status.GetLocalizedString();
    }
}
