using System.Linq;
using Fragment.R2.DispatchSystem;
using SaveGameSystem;

/// <summary>
/// Saves the game's own state to a slot, and loads a slot back: the map is entered first and the
/// saved state is restored once it is up.
/// </summary>
public class SaveLoadSystem
{
    public SaveLoadSystem()
    {
        StateObjectHolder.StateActivated += HandleStateActivated;
    }

    public bool Save(string description, int slot)
    {
        SaveSystem.UnregisterAllObjects();
        SaveSystem.RegisterObjectForSaving(AppManager.CurrentProgression);
        SaveSystem.RegisterObjectForSaving(AppManager.Game.CurrentPlayerData);
        SaveSystem.RegisterObjectForSaving(AppManager.Game.Dispatch);
        return SaveSystem.SaveGameToSlot(slot, description);
    }

    public void Load(int slot)
    {
        AppManager.StartLoadingSave(slot);

        // A map kept in memory is up already.
        if (AppManager.IsLoadingSave && StateObjectHolder.IsStateInMemory(GameState.Type.Map))
        {
            Restore();
        }
    }

    private void HandleStateActivated(GameState.Type state)
    {
        if (state == GameState.Type.Map && AppManager.IsLoadingSave)
        {
            Restore();
        }
    }

    private void Restore()
    {
        try
        {
            SaveGame save = SaveSystem.RestoreGameFromSlot(AppManager.SaveSlotToLoad);
            PlayerData playerData = save != null ? save.GetObjects<PlayerData>().FirstOrDefault() : null;
            if (playerData != null)
            {
                AppManager.Game.CurrentPlayerData = playerData;
                playerData.RegisterStations();
            }

            DispatchManager dispatch = save != null ? save.GetObjects<DispatchManager>().FirstOrDefault() : null;
            if (dispatch != null)
            {
                AppManager.Game.Dispatch.Restore(dispatch);
            }
        }
        finally
        {
            AppManager.FinishLoadingSave();
        }
    }
}
