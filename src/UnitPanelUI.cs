/*
 * References to one unit panel's localized name label and selectable button.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class UnitPanelUI : MonoBehaviour
{
    public LocalizeStringEvent UnitNameStringEvent;
    public SelectableButton SelectableButton;
}
