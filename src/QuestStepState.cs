/*
 * Holds a quest step's state and status strings, with constructors that take values, copy another
 * step, or start with empty strings.
 */
using System;

[System.Serializable]
public class QuestStepState
{
    public string state;
    public string status;

    public QuestStepState(string state, string status)
    {
        this.state = state;
        this.status = status;
    }

    public QuestStepState(QuestStepState state)
    {
        this.state = state.state;
        this.status = state.status;
    }

    public QuestStepState()
    {
        this.state = "";
        this.status = "";
    }
}
