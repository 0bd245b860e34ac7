/*
 * Steps a NavMeshAgent toward a target one world unit at a time, along the axis with the larger
 * gap, and picks the next step only once the current step's point is reached.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    [SerializeField] private Transform target;
    private NavMeshAgent agent;
    private Vector3 movePos;
    private bool isArrived;
    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // The agent neither rotates the transform nor aligns it to the navmesh up axis, which
        // keeps a 2D object flat.
        agent.updateUpAxis = false;
        agent.updateRotation = false;
        movePos = transform.position;
    }
    private void Update()
    {
        if(Vector2.Distance(transform.position, movePos) < 0.05f && isArrived == false)
        {
            // Points from target to self. For example, self at (0,0) and target at (3,1) give
            // (-3,-1): x wins, and negative x steps +1 in x.
            Vector3 targetDir = transform.position - target.position;
            Debug.Log(targetDir);

            // When |x| equals |y|, the step is along x.
            if(Mathf.Abs(targetDir.x) >= Mathf.Abs(targetDir.y))
            {
                if (targetDir.x < 0)
                {
                    movePos = movePos + (new Vector3(1, 0, 0));
                }
                else
                {
                    movePos = movePos + (new Vector3(-1, 0, 0));
                }
            }
            else if(Mathf.Abs(targetDir.y) > Mathf.Abs(targetDir.x))
            {
                if (targetDir.y < 0)
                {
                    movePos = movePos + (new Vector3(0, 1, 0));
                }
                else
                {
                    movePos = movePos + (new Vector3(0, -1, 0));
                }
            }

           agent.SetDestination(movePos);
        }
        // Within 0.05 of the target it heads straight there, and isArrived blocks further grid
        // steps.
        if(Vector2.Distance(transform.position, target.position) < 0.05f)
        {
            agent.SetDestination(target.position);
            isArrived = true;
        }
    }

}
