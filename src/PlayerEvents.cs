/*
 * Passes an int stat identifier to onPlayerUpgrade subscribers and skips the call when none exist.
 */
using UnityEngine;

public class PlayerEvents
{
    public event System.Action<int> onPlayerUpgrade;

    public void PlayerUpgrade(int statToChange)
    {
        if(onPlayerUpgrade != null)
        {
            onPlayerUpgrade(statToChange);
        }
    }
}
