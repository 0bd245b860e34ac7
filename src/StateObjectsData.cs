/*
 * Captures each ISaveStateObject's state string both in an array by position and in a dictionary
 * keyed by the object's id.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class StateObjectsData
{
    public Dictionary<int, string> GetStateByID;
    public string[] states;
    public StateObjectsData(ISaveStateObject[] objects)
    {
        states = new string[objects.Length];
        GetStateByID = new Dictionary<int, string>();
        for (int i = 0; i < objects.Length; i++)
        {
            states[i] = objects[i].GetState();
            // Dictionary.Add throws on a repeated key, so ids must be unique across the array
            // passed in.
            GetStateByID.Add(objects[i].id, states[i]);
        }
    }
}
