/// <summary>
/// What the player is doing; PlayerController moves it only in Walk.
/// </summary>
public enum PlayerControllerState
{
    Walk,
    Battle,
    Dialogue
}
