/*
 * Logs the header of every save slot once each time readHeaders is switched on in the inspector.
 * Empty slots are reported as empty.
 */
using SaveGameSystem;
using UnityEngine;

public class SaveManagerTest : MonoBehaviour
{
    public bool readHeaders;

    SaveManager _manager;

    void Awake()
    {
        _manager = SaveSystem.Manager as SaveManager;
    }

    void Update()
    {
        if (readHeaders)
        {
            // Reset first, so the listing runs once per toggle rather than on every frame.
            readHeaders = false;
            int i = 0;
            foreach (var header in _manager.Headers)
            {

                // A null header means the slot has no save file.
                if (header == null)
                    Debug.Log("Slot " + i + " is empty");
                else
                    Debug.Log("Slot " + i + " Timestamp: " + header.TimeStamp + " Description: " + header.Description);

                i++;

            }

        }
    }
}
