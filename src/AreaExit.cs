/*
 * Asks the scene manager to save, load the target scene and remember which entrance in it the
 * player should arrive at.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaExit : MonoBehaviour
{
    [SerializeField] private string sceneToLoad;
    [SerializeField] private string sceneTransitionName;

    public void OnAreaEnter()
    {
        SceneManagment.Instance.LoadScene(sceneToLoad,sceneTransitionName);

    }
}
