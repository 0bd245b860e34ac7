/*
 * Holds the image, localized name and count fields that QuestLogUI fills for one reward entry.
 */
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class QuestItemRewardUI : MonoBehaviour
{
    public Image ItemImage;
    public LocalizeStringEvent ItemLocalString;
    public TMPro.TextMeshProUGUI CountText;
   
}
