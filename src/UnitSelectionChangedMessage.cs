/// <summary>
/// The player has selected a unit; null when the selection was cleared.
/// </summary>
public class UnitSelectionChangedMessage
{
    public UnitSelectionChangedMessage(Unit selectedUnit)
    {
        SelectedUnit = selectedUnit;
    }

    public Unit SelectedUnit { get; private set; }
}
