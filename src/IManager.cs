/// <summary>
/// A service owned by a state's object holder; CleanUp runs when the holder goes.
/// </summary>
public interface IManager
{
    void CleanUp();
}
