/*
 * Builds the whole save snapshot from the live game and pushes it back into the game on load. The
 * constructor copies inventory, player and quest state. It also keeps one entry per visited scene,
 * keyed by build index, so earlier scenes survive later saves. LoadData restores the player, then
 * the inventory, then the current scene's object states, and relies on the scene entry that the
 * constructor made for the active scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


[System.Serializable]
public class GameData 
{

    public InventoryData InventoryData;
    public PlayerData PlayerData;
    public SceneListData SceneListData; //store list of all visited scene
    public GameQuestsData GameQuestsData;
    public StateObjectsData StateObjectsData;
    public GameData(Inventory inventory, PlayerUnit playerUnit, ISaveStateObject[] StateObjects, SceneListData sceneListData)
    {
        //import from game to data 
        InventoryData = new InventoryData(inventory);
        PlayerData = new PlayerData(playerUnit);
        GameQuestsData = new GameQuestsData(QuestManager.Instance.GetQuestMap());
        // A list passed in is the one kept from the last load, so it is changed in place: the
        // active scene's entry is added if new, or its saved object states are replaced.
        if (sceneListData != null)
        {
            SceneListData = sceneListData;
            SceneListData.LastSceneID=(SceneManager.GetActiveScene().buildIndex);
            if (!SceneListData.IsSceneInList(SceneManager.GetActiveScene().buildIndex))
            {
                SceneListData.AddScene(SceneManager.GetActiveScene().buildIndex,StateObjects);
            }
            else
            {
                SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).ObjectActivateObjects =
                    new StateObjectsData(StateObjects);
            }
        }
        else
        {
            // With no earlier save, the list starts with only the active scene.
            SceneListData = new SceneListData();
            SceneListData.LastSceneID=(SceneManager.GetActiveScene().buildIndex);
            SceneListData.AddScene(SceneManager.GetActiveScene().buildIndex,StateObjects);
        }
        // This runs after both branches, so the active scene's entry exists and GetSceneData
        // cannot return null here; each save overwrites the active flags for that scene.
        SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).ObjectActiveStates = new ObjectActiveStateListData(SaveManager.Instance.GetStateObjects());
    }

    public void LoadData(IEnumerable<ISaveState> StateObjects)
    {
        PlayerData.Load();//load player stats
        Inventory.Instance.SetInventory(InventoryData.LoadItems(Inventory.Instance.GetDatabase()));
        //load Inventory 
        if (SceneListData.IsSceneInList(SceneManager.GetActiveScene().buildIndex)) 
            StateObjectsData = SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex).ObjectActivateObjects;
        // For a scene that was never saved, GetSceneData returns null and the ?. skips restoring
        // the active flags.
        SceneListData.GetSceneData(SceneManager.GetActiveScene().buildIndex)?.ObjectActiveStates.Load(StateObjects);
    }
}
