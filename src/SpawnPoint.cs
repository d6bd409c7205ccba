using UnityEngine;

/// <summary>
/// Where a mission's units arrive. Once it is ready it tells the active state's holder, which then
/// adds the units.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    private void Start()
    {
        StateObjectHolder holder = StateObjectHolder.GetActiveStateObjectHolder();
        if (holder != null)
        {
            holder.InitDone(this);
            holder.AreAllInitializationsDone();
        }
    }
}
