/*
 * Abstract spell asset carrying a name, localized text, an icon and a mana cost. Subclasses decide
 * what CastSpell does with the caster.
 */
using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public abstract class SpellSO : ScriptableObject
{
    public SpellDatabase SpellDatabase;
    public string SpellName;
    public LocalizedString SpellNameString;
    public LocalizedString SpellDescriptionString;
    public Sprite sprite;
    public int ManaCost;

    public abstract void CastSpell(Unit unitDoCast);
}
