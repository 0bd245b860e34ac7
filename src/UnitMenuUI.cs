/*
 * Fills the character menu with the player unit's stats and equipment. UpdatePlayerInfo reads the
 * player unit from the PlayerUnit singleton's ally party and passes it to UpdateInformation. That
 * method pushes each number into a localized string as its variable "0" and refreshes it, then
 * sets the HP text and slider. Last it shows the weapon and each armor slot. An empty armor slot
 * gets a transparent icon and a composed "not equipped" message that names the slot.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class UnitMenuUI : MonoBehaviour
{
    [SerializeField] TMPro.TextMeshProUGUI UnitHpText;

    /// <summary>
    /// Each of these string references receives its number as the local variable "0", so the
    /// localized entry behind it must read that name.
    /// </summary>
    [SerializeField] LocalizeStringEvent LVLStringEvent;
    [SerializeField] LocalizeStringEvent ExpStringEvent;
    [SerializeField] LocalizeStringEvent ExpToNextLVLStringEvent;
    [SerializeField] LocalizeStringEvent StaminaStringEvent;
    [SerializeField] LocalizeStringEvent ReactionStringEvent;
    [SerializeField] LocalizeStringEvent AuraStringEvent;
    [SerializeField] LocalizeStringEvent DiscernmentStringEvent;
    [SerializeField] LocalizeStringEvent PhysicalStrenghtStringEvent;
    [SerializeField] LocalizeStringEvent PhysicalDefenceStringEvent;
    [SerializeField] LocalizeStringEvent MagicStrenghtStringEvent;
    [SerializeField] LocalizeStringEvent MagicDefenceStringEvent;
    [SerializeField] LocalizeStringEvent UpgradePointsStringEvent;

    [SerializeField] UnityEngine.UI.Slider UnitHealthSlider;

    /// <summary>
    /// Each cell pairs an icon with a localized label event; equipment changes are shown by
    /// swapping the label's StringReference.
    /// </summary>
    [SerializeField] UnitEquipedCellUI UnitWeapon;
    [SerializeField] UnitEquipedCellUI UnitHat;
    [SerializeField] UnitEquipedCellUI UnitClothes;
    [SerializeField] UnitEquipedCellUI UnitBoots;
    [SerializeField] UnitEquipedCellUI UnitAccesory;

    /// <summary>
    /// Always shows the unit from the singleton's ally party, never any other unit, and takes no
    /// arguments.
    /// </summary>
    public void UpdatePlayerInfo()
    {
        UpdateInformation(Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit);
    }

    private void UpdateInformation(Unit unit)
    {

        // A new IntVariable is stored under key "0" on each refresh and replaces any variable
        // already there. RefreshString then renders the text again with the new value. The same
        // steps repeat for every stat below.
        IntVariable LVLIntVariable = new IntVariable();
        LVLIntVariable.Value = unit.UnitLevel;
        LVLStringEvent.StringReference["0"] = LVLIntVariable;
        LVLStringEvent.RefreshString();

        IntVariable expIntVariable = new IntVariable();
        expIntVariable.Value = unit.UnitExp;
        ExpStringEvent.StringReference["0"] = expIntVariable;
        ExpStringEvent.RefreshString();

        IntVariable expToNextLVLIntVariable = new IntVariable();
        // UnitRequiredExp is read from Unit, not UnitData, and is what the ExpToNextLVL label
        // shows.
        expToNextLVLIntVariable.Value = unit.UnitRequiredExp;
        ExpToNextLVLStringEvent.StringReference["0"] = expToNextLVLIntVariable;
        ExpToNextLVLStringEvent.RefreshString();

        // The stamina and aura labels show the maximum values, not the current ones.
        IntVariable maxStaminaIntVariable = new IntVariable();
        maxStaminaIntVariable.Value = unit.MaxStamina;
        StaminaStringEvent.StringReference["0"] = maxStaminaIntVariable;
        StaminaStringEvent.RefreshString();

        IntVariable ReactionIntVariable = new IntVariable();
        ReactionIntVariable.Value = unit.Reaction;
        ReactionStringEvent.StringReference["0"] = ReactionIntVariable;
        ReactionStringEvent.RefreshString();

        IntVariable maxAuraIntVariable = new IntVariable();
        maxAuraIntVariable.Value = unit.MaxAura;
        AuraStringEvent.StringReference["0"] = maxAuraIntVariable;
        AuraStringEvent.RefreshString();

        IntVariable DiscernmentIntVariable = new IntVariable();
        DiscernmentIntVariable.Value = unit.Discernment;
        DiscernmentStringEvent.StringReference["0"] = DiscernmentIntVariable;
        DiscernmentStringEvent.RefreshString();


        // The percent defence values fill the labels named PhysicalStrenghtStringEvent and
        // MagicStrenghtStringEvent; the flat defences fill the two Defence labels.
        IntVariable physicalDefencePercentIntVariable = new IntVariable();
        physicalDefencePercentIntVariable.Value = unit.PhysicalDefencePercent;
        PhysicalStrenghtStringEvent.StringReference["0"] = physicalDefencePercentIntVariable;
        PhysicalStrenghtStringEvent.RefreshString();

        IntVariable physicalDefenceIntVariable = new IntVariable();
        physicalDefenceIntVariable.Value = unit.PhysicalDefence;
        PhysicalDefenceStringEvent.StringReference["0"] = physicalDefenceIntVariable;
        PhysicalDefenceStringEvent.RefreshString();

        IntVariable MagicalDefencePercentIntVariable = new IntVariable();
        MagicalDefencePercentIntVariable.Value = unit.MagicalDefencePercent;
        MagicStrenghtStringEvent.StringReference["0"] = MagicalDefencePercentIntVariable;
        MagicStrenghtStringEvent.RefreshString();
        
        IntVariable MagicalDefenceIntVariable = new IntVariable();
        MagicalDefenceIntVariable.Value = unit.MagicalDefence;
        MagicDefenceStringEvent.StringReference["0"] = MagicalDefenceIntVariable;
        MagicDefenceStringEvent.RefreshString();

        IntVariable UpgradePointsIntVariable = new IntVariable();
        // Upgrade points come from the unit's unitUpgrade, so that object must be non-null here.
        UpgradePointsIntVariable.Value = unit.unitUpgrade.UpgradePoints;
        UpgradePointsStringEvent.StringReference["0"] = UpgradePointsIntVariable;
        UpgradePointsStringEvent.RefreshString();

        // As in the HUD, maxValue is set first so the slider does not clamp the current HP to a
        // stale maximum.
        UnitHpText.text = unit.CurrentHP.ToString() + "/" + unit.MaxHP.ToString();
        UnitHealthSlider.maxValue = unit.MaxHP;
        UnitHealthSlider.value = unit.CurrentHP;

        // The weapon slot has no null branch, so UnitWeapon must be set; UnequipWeapon puts the
        // base weapon back rather than leaving the slot empty.
        UnitWeapon.ItemImage.sprite = unit.UnitEquipment.UnitWeapon.Sprite;
        UnitWeapon.LocalizedString.StringReference = unit.UnitEquipment.UnitWeapon.NameLocalizedString;
        UnitWeapon.LocalizedString.StringReference.RefreshString();

        // An equipped piece restores full alpha, because an earlier refresh with an empty slot may
        // have made the icon transparent.
        if (unit.UnitEquipment.UnitHat != null)
        {
            UnitHat.ItemImage.color= new Color(1,1,1,1);
            UnitHat.ItemImage.sprite = unit.UnitEquipment.UnitHat.Sprite;
            UnitHat.LocalizedString.StringReference = unit.UnitEquipment.UnitHat.NameLocalizedString;
            UnitHat.LocalizedString.StringReference.RefreshString();
        }
        else
        {
            // Alpha 0 hides the icon while the old sprite stays assigned. The label comes from the
            // "statsItemNotEquipedKey" entry of table "GameMenuUI", and the localized slot name is
            // added to it as the nested variable "key".
            UnitHat.ItemImage.color= new Color(1,1,1,0);
            LocalizedString statsEmptyItem = new LocalizedString("GameMenuUI", "statsItemNotEquipedKey");
            statsEmptyItem.Add("key", new LocalizedString("GameMenuUI", "statsHatKey"));
            // Assigning a freshly built LocalizedString replaces the slot's reference, so no
            // variables carry over from an earlier equipped item.
            UnitHat.LocalizedString.StringReference = statsEmptyItem;
            UnitHat.LocalizedString.StringReference.RefreshString();
        }
        // The clothes, boots and accessory blocks below repeat the hat logic, each with its own
        // slot name key.
        if (unit.UnitEquipment.UnitClothes != null)
        {
            UnitClothes.ItemImage.color= new Color(1,1,1,1);
            UnitClothes.ItemImage.sprite = unit.UnitEquipment.UnitClothes.Sprite;
            UnitClothes.LocalizedString.StringReference = unit.UnitEquipment.UnitClothes.NameLocalizedString;
            UnitClothes.LocalizedString.StringReference.RefreshString();
        }
        else
        {
            UnitClothes.ItemImage.color= new Color(1,1,1,0);
            LocalizedString statsEmptyItem = new LocalizedString("GameMenuUI", "statsItemNotEquipedKey");
            statsEmptyItem.Add("key", new LocalizedString("GameMenuUI", "statsClothesKey"));
            UnitClothes.LocalizedString.StringReference = statsEmptyItem;
            UnitClothes.LocalizedString.StringReference.RefreshString();
        }
        if (unit.UnitEquipment.UnitBoots != null)
        {
            UnitBoots.ItemImage.color= new Color(1,1,1,1);
            UnitBoots.ItemImage.sprite = unit.UnitEquipment.UnitBoots.Sprite;
            UnitBoots.LocalizedString.StringReference = unit.UnitEquipment.UnitBoots.NameLocalizedString;
            UnitBoots.LocalizedString.StringReference.RefreshString();
        }
        else
        {
            UnitBoots.ItemImage.color= new Color(1,1,1,0);
            LocalizedString statsEmptyItem = new LocalizedString("GameMenuUI", "statsItemNotEquipedKey");
            statsEmptyItem.Add("key", new LocalizedString("GameMenuUI", "statsBootsKey"));
            UnitBoots.LocalizedString.StringReference = statsEmptyItem;
            UnitBoots.LocalizedString.StringReference.RefreshString();
        }
        if (unit.UnitEquipment.UnitAccessory != null)
        {
            UnitAccesory.ItemImage.color= new Color(1,1,1,1);
            UnitAccesory.ItemImage.sprite = unit.UnitEquipment.UnitAccessory.Sprite;
            UnitAccesory.LocalizedString.StringReference = unit.UnitEquipment.UnitAccessory.NameLocalizedString;
            UnitAccesory.LocalizedString.StringReference.RefreshString();
        }
        else
        {
            UnitAccesory.ItemImage.color= new Color(1,1,1,0);
            LocalizedString statsEmptyItem = new LocalizedString("GameMenuUI", "statsItemNotEquipedKey");
            statsEmptyItem.Add("key", new LocalizedString("GameMenuUI", "statsAccessory"));
            UnitAccesory.LocalizedString.StringReference = statsEmptyItem;
            UnitAccesory.LocalizedString.StringReference.RefreshString();
        }
    }
}

/// <summary>
/// Inspector-bound references for one equipment slot in the menu: icon, text field and the
/// localized label event that drives the text.
/// </summary>
[System.Serializable]
public class UnitEquipedCellUI
{
    public UnityEngine.UI.Image ItemImage;
    public TMPro.TextMeshProUGUI ItemName;
    public LocalizeStringEvent LocalizedString;
}
