/// <summary>
/// Keeps what the player has selected in a state's scene and tells of each change with a
/// UnitSelectionChangedMessage.
/// </summary>
public class SelectionSystem : IManager
{
    public ISelectable SelectedUnit { get; private set; }

    public void SelectUnit(ISelectable selectable)
    {
        SelectedUnit = selectable;
        AppManager.EventAggregator.Publish(new UnitSelectionChangedMessage(selectable.SelectableUnit));
    }

    /// <summary>
    /// Tells of the change (a null unit) only when something was selected.
    /// </summary>
    public void ClearSelection()
    {
        if (SelectedUnit == null)
        {
            return;
        }

        SelectedUnit = null;
        AppManager.EventAggregator.Publish(new UnitSelectionChangedMessage(null));
    }

    public void CleanUp()
    {
        SelectedUnit = null;
    }
}
