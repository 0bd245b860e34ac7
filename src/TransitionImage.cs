using UnityEngine;
using UnityEngine.Events;

public class TransitionImage : MonoBehaviour
{
    private UnityAction transitionEvent;

    public void SetEvent(UnityAction action)
    {
        transitionEvent = action;
    }

    /// <summary>
    /// Called by the transition animation once the screen is covered; runs the kept action once.
    /// </summary>
    public void OnTransitionCovered()
    {
        UnityAction action = transitionEvent;
        transitionEvent = null;
        if (action != null)
        {
            action();
        }
    }
}
