/*
 * Saves the player and the ally party as JSON strings and rebuilds them on load. Allies are saved
 * twice in step, once as unit data and once as equipment data, both taken from AllyParty.Units in
 * the same order, so index i in one array matches index i in the other. Load rebuilds the allies
 * first, then the player unit, then the position.
 */
using UnityEngine;
using static JsonHelper;

[System.Serializable]
public class PlayerData
{
    public string PlayerUnitData;
    public string PlayerAllyTeamData;
    public string PlayerAllyEquipmentData;
    public string PlayerSpells;
    public string PlayerPosition;
    public PlayerData( PlayerUnit playerunit) //savin
    {
        PlayerUnitData = JsonUtility.ToJson(playerunit.AllyParty.PlayerUnit);
        PlayerAllyEquipmentData = ToJson(UnitSavedData.GetArray(playerunit.AllyParty.Units));
        PlayerAllyTeamData = ToJson(playerunit.AllyParty.Units.ToArray());
        // Spells are stored as ids from the spell database, apart from the unit JSON, and Load
        // puts them back on the player unit before loading it.
        PlayerSpells = JsonUtility.ToJson(new UnitSpellData(playerunit.AllyParty.PlayerUnit.UnitSpells.Spells, playerunit.spellDatabase));
        // The stored position is the controller's MovePoint, not the player's transform; Load sets
        // both to it.
        PlayerPosition = JsonUtility.ToJson(PlayerUnit.Instance.GetComponent<PlayerController>().MovePoint.transform.position);
    }

    public void Load()
    {
        var allyUnits = FromJson<Unit>(PlayerAllyTeamData);
        var EquipmentData = FromJson<UnitSavedData>(PlayerAllyEquipmentData);
        for (int i = 0; i < allyUnits.Length; i++)
        {
            // Each ally is recreated from the unit database entry at its saved UnitID, then given
            // its saved fields and equipment.
            BotUnit unit = new BotUnit(PlayerUnit.Instance.unitsDatabase.Units[allyUnits[i].UnitID],i,PlayerUnit.Instance.AllyParty);
            unit.LoadUnit(allyUnits[i]);
            
            EquipmentData[i].SetSavedEquipment(ref unit);
            // Slots already in the party are overwritten and extra ones are appended. For example,
            // 3 saved allies loaded into a party of 1 replace slot 0 and add slots 1 and 2, while
            // a party of 5 keeps slots 0 to 2 and the loop below drops the rest.
            if (PlayerUnit.Instance.AllyParty.Units.Count <= i)
            {
                PlayerUnit.Instance.AllyParty.AddUnitToParty(unit);
            }
            else
            {
                PlayerUnit.Instance.AllyParty.Units[i] = unit;
            }
        }
        // Allies that the save does not hold leave the party.
        while (PlayerUnit.Instance.AllyParty.Units.Count > allyUnits.Length)
            PlayerUnit.Instance.AllyParty.RemoveUnit(allyUnits.Length);
        var PlayerUnitData = JsonUtility.FromJson<Unit>(this.PlayerUnitData);
        PlayerUnitData.UnitSpells.Spells = JsonUtility.FromJson<UnitSpellData>(PlayerSpells).LoadSpells(PlayerUnit.Instance.spellDatabase);
        PlayerUnit.Instance.AllyParty.PlayerUnit.LoadUnit(PlayerUnitData);
        // The saved position is used only when no scene transition has set an entrance name;
        // otherwise the matching area entrance places the player.
        if (SceneManagment.Instance.SceneTransitionName == null)
        {
            PlayerUnit.Instance.transform.position = JsonUtility.FromJson<Vector3>(PlayerPosition);
            PlayerUnit.Instance.GetComponent<PlayerController>().MovePoint.transform.position =
                JsonUtility.FromJson<Vector3>(PlayerPosition);
        }
    }
}
