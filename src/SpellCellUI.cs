/*
 * Holds references to a spell cell's image, name text, localized name binding and button, with no
 * behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class SpellCellUI : MonoBehaviour
{
    public Image cellImage;
    public TextMeshProUGUI cellNameText;
    public LocalizeStringEvent cellNameStringEvent;
    public SelectableButton cellButton;
}
