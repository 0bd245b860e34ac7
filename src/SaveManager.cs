/*
 * Owns saving and loading for the current scene. Awake collects the scene's state objects, then
 * loads the save file and applies it; Start then has each ISaveStateObject restore its own state.
 * Saving builds a GameData from those objects plus the scene list from the last load, and it runs
 * on quit and before each scene change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveManager : Singleton<SaveManager>
{
    private IEnumerable<ISaveState> StateObjects;
    private ISaveStateObject[] SaveStateObject;
    private SceneListData scenesData;
    private GameData gameData;
    protected override void Awake()
    {
        
        base.Awake();
        // FindObjectsOfType finds only active objects, while the Resources search on the next line
        // also picks up inactive ones.
        StateObjects = FindObjectsOfType<MonoBehaviour>().OfType<ISaveState>();
        SaveStateObject = Resources.FindObjectsOfTypeAll<MonoBehaviour>().OfType<ISaveStateObject>().ToArray();//search for Monobehavior and Idatabeh
        // Loading runs in Awake, so the save is applied before the scene objects' Start methods,
        // including this class's own Start below.
        Loading();
    }

    private void Start()
    {
        foreach (ISaveStateObject saveStateObject in SaveStateObject) saveStateObject.LoadState();
    }
    // ReSharper disable Unity.PerformanceAnalysis
    public void Saveing()
    {
        SaveSystem.SaveData(new GameData(Inventory.Instance,  PlayerUnit.Instance, SaveStateObject, scenesData));
    }
    
    public void Loading()
    {
        gameData = SaveSystem.LoadData();
        // Without a save file, nothing is applied and scenesData stays null, so the next save
        // starts a new scene list.
        if (gameData == null) return;
        scenesData = gameData.SceneListData;
        gameData.LoadData(StateObjects);
    }


    void OnApplicationQuit()
    {
        Saveing();
    }
    public GameData GetGameData() => gameData;
    public IEnumerable<ISaveState> GetStateObjects() => StateObjects;
    
}
