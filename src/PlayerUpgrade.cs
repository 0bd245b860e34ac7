/*
 * Forwards each player-upgrade game event, with its characteristic id, to the player unit's
 * UpgradeStat, and subscribes only while this component is enabled.
 */
using UnityEngine;

public class PlayerUpgrade : MonoBehaviour
{
    private void OnEnable()
    {
        GameEventsManager.Instance.playerEvents.onPlayerUpgrade += UpgradePlayerCharacteristic;
    }
    private void OnDisable()
    {
        GameEventsManager.Instance.playerEvents.onPlayerUpgrade -= UpgradePlayerCharacteristic;
    }
    public void UpgradePlayerCharacteristic(int characteristicID)
    {
        PlayerUnit.Instance.AllyParty.PlayerUnit.UpgradeStat(characteristicID);
    }
}
