/*
 * Registers with its GameEvent while enabled and unregisters when disabled, so Raise runs the
 * Response of enabled listeners only.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    public GameEvent GameEvent;
    public UnityEvent Response;

    private void OnEnable()
    {
        if(GameEvent != null)
        {
        GameEvent.RegisterListeners(this);
        }
    }
    private void OnDisable()
    {
        if (GameEvent != null)
        {
            GameEvent.UnRegisterListeners(this);
        }
    }

    public void OnEventRaised()
    {
        Response.Invoke();
    }
}
