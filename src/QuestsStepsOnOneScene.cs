/*
 * Base for quest steps that can be limited to one scene. When isSingleScene is set, Start
 * deactivates the object unless the active scene's name equals onSceneNameActivate. Restoring
 * saved state does nothing.
 */
using UnityEngine.SceneManagement;

public abstract class QuestsStepsOnOneScene : QuestStep
{
    public bool isSingleScene = false;
    public string onSceneNameActivate;
    public abstract override string GetStatus(string state);

    protected virtual void Start()
    {
        if (isSingleScene)
        {
            if (SceneManager.GetActiveScene().name != onSceneNameActivate)
            {
                gameObject.SetActive(false);
            }
        } 
    }

    protected override void SetQuestStepState(string state)
    {

    }

}
