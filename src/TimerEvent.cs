/*
 * Counts seconds once started, fires its listener's response once when the count passes
 * TimerRemaning, and then stops until restarted.
 */
using UnityEngine;

public class TimerEvent : MonoBehaviour
{
    [SerializeField] private GameEventListener gameEvent;
    [SerializeField] private int TimerRemaning;
    private float timer;
    private bool active;

    public void InvokeTimerEvent()
    {
        gameEvent.OnEventRaised();
    }
    public void StartTimer()
    {
        ResetTimer();
    }
    public void StopTimer()
    {
        active = false;
    }
    public void ResetTimer()
    {
        timer = 0;
        active = true;
    }
    private void Update()
    {
        if(active == false)
        {
            return;
        }
        timer += 1 * Time.deltaTime;

        // The comparison is strict: with TimerRemaning 3, it fires on the first frame where the
        // total exceeds 3 seconds.
        if(timer > TimerRemaning)
        {
            active = false;
            InvokeTimerEvent();
        }
    }
}
