/*
 * Moves the player on a grid only in the Walk state; in any other state the player freezes where
 * it stands. MovePoint leads the player, and OnSceneSwitch snaps it onto the player so the player
 * doesn't walk back to a spot left from the old scene.
 */
using UnityEngine;

/// <summary>
/// Grid movement: the player walks to MovePoint, and once there the raw axes step MovePoint one
/// unit, horizontal first.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
    public Transform MovePoint;
    [SerializeField] private float moveSpeed = 5f;

    public PlayerControllerState State { get; private set; }

    public void SetState(PlayerControllerState state)
    {
        State = state;
    }

    public void OnSceneSwitch()
    {
        MovePoint.position = transform.position;
    }

    private void Update()
    {
        if (State != PlayerControllerState.Walk)
        {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, MovePoint.position, moveSpeed * Time.deltaTime);

        // Within 0.05 units the player counts as arrived, and only then is the next step read, so
        // a held key keeps stepping one tile at a time.
        if (Vector3.Distance(transform.position, MovePoint.position) <= 0.05f)
        {
            float horizontal = Input.GetAxisRaw("Horizontal");
            float vertical = Input.GetAxisRaw("Vertical");
            // Raw axes give -1, 0 or 1 from keys, and horizontal is checked first, so pressing
            // right and up together moves +1 in x only.
            if (Mathf.Abs(horizontal) == 1f)
            {
                MovePoint.position += new Vector3(horizontal, 0f, 0f);
            }
            else if (Mathf.Abs(vertical) == 1f)
            {
                MovePoint.position += new Vector3(0f, vertical, 0f);
            }
        }
    }
}
