/*
 * A battle menu cell that holds a label, an image and a button, and remembers the spell it was set
 * up with.
 */
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class BattleUICell : MonoBehaviour
{
    public LocalizeStringEvent LocalString;
    public Image Image;
    public SelectableButton Button;

    private SpellSO spell;

    public void SetSpellSettings(SpellSO spell)
    {
        this.spell = spell;
    }
}
