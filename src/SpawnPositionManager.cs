using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hands out the places where staff step out in a mission: the children of the scene's spawn
/// points. A staff member keeps the place it was given; once every place is taken there is none.
/// </summary>
public class SpawnPositionManager : IManager
{
    private readonly Dictionary<Staff, Transform> _givenPositions = new Dictionary<Staff, Transform>();

    public Transform GetSpawnPosition(Staff staff)
    {
        Transform position;
        if (!_givenPositions.TryGetValue(staff, out position))
        {
            position = Object.FindObjectsOfType<SpawnPoint>()
                .SelectMany(spawnPoint => spawnPoint.transform.Cast<Transform>())
                .FirstOrDefault(child => !_givenPositions.ContainsValue(child));

            if (position != null)
            {
                _givenPositions.Add(staff, position);
            }
        }

        return position;
    }

    public void CleanUp()
    {
        _givenPositions.Clear();
    }
}
