/// <summary>
/// An object with an id whose state is written as a string and loaded back.
/// </summary>
public interface ISaveStateObject
{
    int id { get; }
    string GetState();
    void LoadState();
}
