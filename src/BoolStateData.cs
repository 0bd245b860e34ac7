/*
 * Serializable wrapper holding one bool, set through its constructor.
 */
using UnityEngine;

[System.Serializable]
public class BoolStateData
{
    public bool Bool;
    public BoolStateData(bool Bool)
    {
        this.Bool = Bool;
    }

}
