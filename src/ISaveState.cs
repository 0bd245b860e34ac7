/// <summary>
/// A save-state id and active flag, with SetState to change it.
/// </summary>
public interface ISaveState
{
    int StateInstanceID { get; set; }
    bool IsObjectActivated { get; set; }
    void SetState(bool State);
}
