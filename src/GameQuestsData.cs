/*
 * Saves every quest as two parallel arrays, where questKeyID[i] names the quest whose JSON state
 * is stored in questsData[i].
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameQuestsData
{
    public string[] questKeyID;
    public string[] questsData;

    public GameQuestsData(Dictionary<string, Quest> questMap)
    {
        questsData = new string[questMap.Count];
        questKeyID = new string[questMap.Count];
        
        int index = 0;
        foreach (Quest quest in questMap.Values)
        {
           questKeyID[index] = quest.info.id;
           questsData[index] = SaveQuest(quest);
           index++;
        }
    }

    /// <summary>
    /// If serialization throws, the error is logged and the slot gets an empty string while its id
    /// is still written, so both arrays stay aligned.
    /// </summary>
    private string SaveQuest(Quest quest)
    {
        try
        {
            return JsonUtility.ToJson(quest.GetQuestData());
        }
        catch (System.Exception e)
        {
            Debug.Log("Failed tp save quest with id " + quest.info.id + ":"+e) ;
        }
        return "";
    }
}
