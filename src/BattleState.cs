/// <summary>
/// Battle phases: start, player, ally and enemy turns, waiting, and three endings.
/// </summary>
public enum BattleState
{
    START,
    PLAYERTURN,
    ALLYTURN,
    ENEMYTURN,
    WAIT,
    WON,
    LOST,
    ESCAPE
}
