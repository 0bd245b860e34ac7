/*
 * A scene object with an id and a save-state id. Its active flag copies gameObject.activeSelf in
 * Start and then follows SetState, which also shows or hides the object.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    [SerializeField] private int entityID;
    [SerializeField] private int stateInstanceID;

    public int id { get { return entityID; } }
    public int ID { get { return entityID; } }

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
    public bool IsObjectActivated { get; set; }

    private void Start()
    {
        IsObjectActivated = gameObject.activeSelf;
    }

    public void SetState(bool State)
    {
        gameObject.SetActive(State);
        IsObjectActivated = State;
    }
}
