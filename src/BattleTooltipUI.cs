/*
 * Fills and shows a tooltip panel with a localized name, an optional localized description and a
 * sprite; DeselectTooltip hides it.
 */
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.Localization;
using TMPro;

public class BattleTooltipUI : Singleton<BattleTooltipUI>
{
    public LocalizeStringEvent ObjectNameText;
    public LocalizeStringEvent ObjectDescriptionText;

    public Image ObjectImage;
    public GameObject TooltipObject;

    public void FillObjectData(LocalizedString NameString, LocalizedString DescriptionString, Sprite objectSprite)
    {
        TooltipObject.SetActive(true);
        ObjectNameText.StringReference = NameString;
        NameString.RefreshString();

        // A description without a table reference counts as absent, and the text is blanked
        // directly so the last tooltip's description is not left showing.
        if (DescriptionString.TableReference != null)
        {
            ObjectDescriptionText.StringReference = DescriptionString;
            DescriptionString.RefreshString();
        }
        else
        {
            ObjectDescriptionText.GetComponent<TextMeshProUGUI>().text = string.Empty;
        }

        ObjectImage.sprite = objectSprite;
    }

    public void DeselectTooltip()
    {
        TooltipObject.SetActive(false);
    }
}
