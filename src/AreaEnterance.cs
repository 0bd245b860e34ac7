/*
 * When a scene starts and the last transition name matches this entrance's name, the player is
 * moved to this entrance and the player's scene-switch hook is called.
 */
using UnityEngine;

public class AreaEnterance : MonoBehaviour
{
    [SerializeField] private string transitionName;

    private void Start()
    {
        if(transitionName==SceneManagment.Instance.SceneTransitionName)
        {
            PlayerController.Instance.transform.position = this.transform.position;
            PlayerController.Instance.OnSceneSwitch();
        }
    }
}
