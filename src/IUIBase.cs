/// <summary>
/// Contract for UI elements that expose a name and can be closed.
/// </summary>
public interface IUIBase
{
    string Name { get; }

    void Close();
}
