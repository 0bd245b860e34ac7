/*
 * Fills a battle HUD panel from a Unit: localized name, level, HP text and slider, portrait, and a
 * grid of active effect icons that is rebuilt on every update.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class UnitInfoHUD : MonoBehaviour
{
    [SerializeField] TMPro.TextMeshProUGUI unitNameText;
    [SerializeField] LocalizeStringEvent unitNameEvent;
    [SerializeField] TMPro.TextMeshProUGUI unitLVLText;
    [SerializeField] TMPro.TextMeshProUGUI unitHPText;
    [SerializeField] UnityEngine.UI.Slider unitHPSlider;

    [SerializeField] UnityEngine.UI.Image UnitImage;

    [SerializeField] Transform EffectGridTransform;
    [SerializeField] GameObject EffectCellPrefab;

    public void UpdateHUD(Unit unit)
    {
        unitNameEvent.StringReference = unit.UnitNameString;
        unitNameEvent.StringReference.RefreshString();
        unitLVLText.text = unit.UnitLevel.ToString();
        unitHPText.text = "HP:" + unit.CurrentHP.ToString() + "/" + unit.MaxHP.ToString();
        // maxValue is set before value because the slider clamps value to its range; otherwise a
        // higher current HP would be cut to the old maximum.
        unitHPSlider.maxValue = unit.MaxHP;
        unitHPSlider.value = unit.CurrentHP;
        UnitImage.sprite = unit.BattleUnit.UnitHUDSprite;
        DrawEffects(unit);
    }
    private void DrawEffects(Unit unit)
    {
        // Destroy takes effect only after the current frame's update, so childCount stays the same
        // while this loop walks and removes the old cells.
        for (int i = 0; i < EffectGridTransform.childCount; i++)
        {
            Destroy(EffectGridTransform.GetChild(i).gameObject);
        }
        for (int i = 0; i < unit.UnitActivedEffects.Count; i++)
        {
            UnitEffect effect = unit.UnitActivedEffects[i];
            GameObject obj = Instantiate(EffectCellPrefab, EffectGridTransform);
            obj.GetComponent<UnityEngine.UI.Image>().sprite = effect.EffectSprite;
            // Durations below 10 are shown as a number on the cell's first child label, and 10 or
            // more leave it empty; for example 3 shows "3" and 12 shows nothing.
            if (effect.Duratation < 10)
                obj.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = effect.Duratation.ToString();
            else
                obj.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = "";
        }
    }
}
