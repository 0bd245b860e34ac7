/*
 * Stores saved object states per scene, with one SceneData per build index, in a list that also
 * records the last scene saved. Lookups scan the list and return the first entry with the given
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SceneData
{
    public int SceneBuildIndex;
    /// <summary>
    /// Set when the scene is added; ObjectActiveStates stays unset until GameData fills it.
    /// </summary>
    public StateObjectsData ObjectActivateObjects;
    public ObjectActiveStateListData ObjectActiveStates;

    public SceneData(int SceneId,ISaveStateObject[] StateObjects)
    {
        SceneBuildIndex = SceneId;
        ObjectActivateObjects = new StateObjectsData(StateObjects);
    }

}

[System.Serializable]
public class SceneListData
{
    public int LastSceneID;
    public List<SceneData> sceneDatas = new List<SceneData>();

    /// <summary>
    /// No duplicate check is made here; GameData calls IsSceneInList first.
    /// </summary>
    public void AddScene(int SceneId, ISaveStateObject[] StateObjects)
    {
        sceneDatas.Add(new SceneData(SceneId, StateObjects));
    }

    public bool IsSceneInList( int SceneId)
    {
      for (int i = 0; i < sceneDatas.Count; i++)
      {
           if (sceneDatas[i].SceneBuildIndex == SceneId) return true;
      }
      return false;
     
    }
    public SceneData GetSceneData(int SceneId)
    {
        for (int i = 0; i < sceneDatas.Count; i++)
        {
            if (sceneDatas[i].SceneBuildIndex == SceneId) return sceneDatas[i]; 
        }

        // Null means the scene was never saved; GameData.LoadData handles this with ?.
        return null;
    }
    
}
