/// <summary>
/// A battle unit's activity: idle, busy or sliding.
/// </summary>
public enum BattleUnitState
{
    Idle,
    Busy,
    Slide
}
