/*
 * Serializable record of whether an object is active.
 */
using UnityEngine;

[System.Serializable]
public class ObjectActiveStateSave
{
    public bool Active;
}
