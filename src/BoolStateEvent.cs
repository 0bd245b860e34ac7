/*
 * Fires one of two GameEventListener responses depending on the current value of a BoolState's
 * Bool field, with RaiseEvent picking the matching branch itself.
 */
using UnityEngine;

public class BoolStateEvent : MonoBehaviour
{
    [SerializeField] private BoolState boolState;
    [SerializeField] private GameEventListener gameEventListenerOnTrue;
    [SerializeField] private GameEventListener gameEventListenerOnFalse;
    public void RaiseEventOnTrue() //Invocar eventOnTrue.
    {
        if (boolState.Bool == true)
        {
            gameEventListenerOnTrue.OnEventRaised();
        }
    }
    public void RaiseEventOnFalse() //Invocar EventOnFalse.
    {
        if (boolState.Bool == false)
        {
            gameEventListenerOnFalse.OnEventRaised();
        }
    }

    /// <summary>
    /// Bool is read again before the second check, so if the true listener's response flips it,
    /// both listeners fire in one call.
    /// </summary>
    public void RaiseEvent() //Invocar eventos existentes.
    {
        if(boolState.Bool == true)
        {
            RaiseEventOnTrue();
        }
        if(boolState.Bool == false)
        {
            RaiseEventOnFalse();
        }
    }
}
