/*
 * A singleton kept across scene loads that saves before every scene change and carries the name of
 * the entrance the player should arrive at into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagment : Singleton<SceneManagment>
{
    public string SceneTransitionName//where the player will enter in scene
    {
        get;
       private set;
    }


    protected override void Awake()
    {
        base.Awake();
        // Detaching from any parent is needed because DontDestroyOnLoad works only on root
        // objects.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
    }
    

    public void LoadScene(string SceneName,string transitionName)
    {
        Singleton<SaveManager>.Instance.Saveing();
        SceneManager.LoadScene(SceneName);
        // Setting the name after LoadScene still works, because the new scene finishes loading on
        // the next frame, before its AreaEnterance Start runs.
        SceneTransitionName = transitionName;
    }
    
    /// <summary>
    /// This overload leaves the earlier transition name unchanged.
    /// </summary>
    public void LoadScene(int id)
    {
        Singleton<SaveManager>.Instance.Saveing();
        SceneManager.LoadScene(id);
    }


    public void SetTransitionName(string transitionName)
    {
        SceneTransitionName = transitionName;
    }
}
