/*
 * ScriptableObject event that keeps a list of registered GameEventListeners and calls each one's
 * OnEventRaised when raised.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewGameEvent", menuName = "Events/GameEvent")]
public class GameEvent : ScriptableObject
{
    private List <GameEventListener> listeners = new List<GameEventListener>();

    public void RegisterListeners(GameEventListener listener)
    {
        listeners.Add(listener);
    }
    public void UnRegisterListeners(GameEventListener listener)
    {
        listeners.Remove(listener);
    }

    public void Raise()
    {
        if(listeners.Count == 0)
        {
            return;
        }

        // The loop runs backwards, so a listener that unregisters itself during its response does
        // not cause another entry to be skipped.
        for(int i =listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised();
        }
    }
}
