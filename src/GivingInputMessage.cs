/// <summary>
/// Text is being typed into a field (true) or no longer (false), so that hotkeys can stand aside.
/// </summary>
public class GivingInputMessage
{
    public GivingInputMessage(bool isGivingInput)
    {
        IsGivingInput = isGivingInput;
    }

    public bool IsGivingInput { get; private set; }
}
