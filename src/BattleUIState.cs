/// <summary>
/// The battle menu's mode: main actions, choosing a target, or the spell list.
/// </summary>
public enum BattleUIState
{
    Main,
    Target,
    Spells
}
