/*
 * Invokes UnityEvents when a collider with the configured tag enters or leaves this 2D trigger,
 * and tracks the object's active flag plus an instance id for saving.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour, ISaveState //Debe activar el GameObject.
{
    [SerializeField] private string EntityTag;
    [SerializeField] private UnityEvent EventToActivate;
    [SerializeField] private UnityEvent EventToExit;

    [SerializeField] private int stateInstanceID;
    public bool IsObjectActivated { get; set; }

    public int StateInstanceID
    {
        get 
        {
            return stateInstanceID;
        }
        set
        {
            stateInstanceID = value;
        }
    }



    private void Start()
    {
        // Seeds the flag from the object's own active state so the two start in sync.
        IsObjectActivated = gameObject.activeSelf;
    }

    public void SetState(bool State)
    {
        if (State == false)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
        // The flag records the requested state even when a parent keeps the object inactive in the
        // hierarchy.
        IsObjectActivated = State;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Colliders with any other tag are ignored.
        if (collision.tag == EntityTag)
        {
            EventToActivate.Invoke();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == EntityTag)
        {
            EventToExit.Invoke();
        }
    }

    public void SetInstanceID(int instanceID)
    {
        StateInstanceID = instanceID;
    }
}
