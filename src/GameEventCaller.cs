/*
 * Raises its assigned GameEvent on request and does nothing when none is assigned.
 */
using UnityEngine;

public class GameEventCaller : MonoBehaviour
{
    [SerializeField] private GameEvent gameEvent;

    public void RaiseEvent()
    {
        if (gameEvent != null)
        {
            gameEvent.Raise();
        }

    }
}
