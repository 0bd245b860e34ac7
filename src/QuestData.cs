using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// A plain serializable holder. The constructor keeps the given step array as passed.
/// </summary>
[System.Serializable]
public class QuestData
{
    public QuestState state;//store quest status not started,inprogerss, completed
    public int questStepIndex;//curent step we are on 
    public QuestStepState[] questStepStates;
    
    public QuestData(QuestState state,int questStepIndex,QuestStepState[] questStepStates)  
    {
        this.state = state;
        this.questStepIndex = questStepIndex;
        this.questStepStates = questStepStates;
    }
}
