/*
 * Ends the run: freezes game time, deletes save data, destroys the SaveManager instance and shows
 * the game-over panel.
 */
using UnityEngine;

public class Gameover : Singleton<Gameover>
{
    [SerializeField] private GameObject gameoverPanel;
 public void SetGameover()
    {
        Time.timeScale = 0;
        SaveSystem.DeleteData();
        Destroy(Singleton<SaveManager>.Instance);
        gameoverPanel.SetActive(true);
    }
}
