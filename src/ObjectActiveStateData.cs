/*
 * Records the instance ID and active flag of each object that can be switched on or off, and on
 * load pushes those flags back onto live objects with matching IDs. The list is built from
 * SaveManager's state objects during each save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
[System.Serializable]

public class ObjectActiveStateData
{
    public int InstanceID;
    public bool IsObjectActivated;

    public ObjectActiveStateData(int instanceID,bool isObjectActivated)
    {
        InstanceID = instanceID;
        IsObjectActivated = isObjectActivated;
    }
}
[System.Serializable]
public class ObjectActiveStateListData
{
   public ObjectActiveStateData[] ObjectActiveStateData;

   public ObjectActiveStateListData(IEnumerable<ISaveState> StateObjects)
   {
       ObjectActiveStateData = new ObjectActiveStateData[StateObjects.Count()];
       for (int i = 0; i < ObjectActiveStateData.Length; i++)
       {
           // Element i fills slot i, so the array follows the enumeration order of StateObjects.
           ISaveState StateObject = StateObjects.ToArray()[i];
           ObjectActiveStateData[i] = new ObjectActiveStateData(StateObject.StateInstanceID,StateObject.IsObjectActivated);
       }
   }

   /// <summary>
   /// Each live object is compared with every saved entry. An object with no matching ID keeps its
   /// current state, and if several entries share an ID, the last one applied wins.
   /// </summary>
   public void Load(IEnumerable<ISaveState> StateObjects)
   {
       foreach (var StateObject in StateObjects)
       {
           for (int i = 0; i < ObjectActiveStateData.Length; i++) {
               if (ObjectActiveStateData[i].InstanceID == StateObject.StateInstanceID)
               {
                   StateObject.SetState(ObjectActiveStateData[i].IsObjectActivated);
               }
           }
       }
   }
}
