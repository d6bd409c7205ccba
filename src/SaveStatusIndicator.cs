/*
 * Shows a localized status label for save and load events. Init registers static handlers on the
 * save system once. Each event restarts a shared countdown and sets the shared label text, and
 * each enabled instance's Update counts down and copies that text and visibility onto its label
 * every frame. Because this state is static, events set it even while no instance is enabled, and
 * the label appears once one is.
 */
using SaveGameSystem;
using UnityEngine;

/// <summary>
/// Shows a label on saves and loads.
/// </summary>
public class SaveStatusIndicator : MonoBehaviour
{
    public UILabel MessageLabel;
    public float TimeVisible = 2f;
    private static string _saveStartedKey = "SAVE_SAVING";
    private static string _loadStartedKey = "SAVE_LOADING";
    private static string _saveFailedKey = "SAVE_FAIL_SAVE";
    private static string _loadFailedKey = "SAVE_FAIL_LOAD";
    private static string _saveFinishedKey = "SAVE_SAVED";
    private static string _loadFinishedKey = "SAVE_LOADED";
    /// <summary>
    /// Duration of each display. It stays 3.5 seconds until an instance's OnEnable overwrites it
    /// with that instance's TimeVisible, so the last enabled instance sets the duration for all.
    /// </summary>
    private static float _timeVisible = 3.5f;

    private static LocalizationHelper.Sheet _stringSheet;

    private static float _remainingTime;
    private static bool _labelEnabled;

    private static string _labelText = string.Empty;

    private static bool _isInitialized;

    void OnEnable()
    {
        _timeVisible = TimeVisible;
    }

    public static void Init()
    {
        // The flag keeps repeated Init calls from adding each handler twice.
        if (!_isInitialized)
        {
            RegisterEventHandlers();
        }

        _isInitialized = true;
    }

    void Update()
    {
        // For example, with a visible time of 2, a save that starts and then finishes 0.5 seconds
        // later resets the countdown to 2, so the label hides about 2 seconds after the finish.
        if (_remainingTime > 0f)
        {
            _remainingTime -= RealTime.deltaTime;
        }
        else
        {
            _labelEnabled = false;
        }
        MessageLabel.text = _labelText;
        MessageLabel.enabled = _labelEnabled;
    }

    static void RegisterEventHandlers()
    {
        SaveSystem.SaveStarted += SaveStarted;
        SaveSystem.SaveFinished += SaveFinished;
        SaveSystem.SaveFailed += SaveFailed;
        SaveSystem.LoadStarted += LoadStarted;
        SaveSystem.LoadFinished += LoadFinished;
        SaveSystem.LoadFailed += LoadFailed;
    }

    static void UnregisterEventHandlers()
    {
        SaveSystem.SaveStarted -= SaveStarted;
        SaveSystem.SaveFinished -= SaveFinished;
        SaveSystem.SaveFailed -= SaveFailed;
        SaveSystem.LoadStarted -= LoadStarted;
        SaveSystem.LoadFinished -= LoadFinished;
        SaveSystem.LoadFailed -= LoadFailed;
    }

    static void SaveStarted(SaveGame save)
    {
        StartTimer();
        _labelText = LocalizationHelper.Get(_saveStartedKey,_stringSheet);
    }

    static void SaveFinished(SaveGame save)
    {
        StartTimer();
        _labelText = LocalizationHelper.Get(_saveFinishedKey, _stringSheet);
    }

    static void SaveFailed(SaveGame save)
    {
        StartTimer();
        _labelText = LocalizationHelper.Get(_saveFailedKey, _stringSheet);
    }

    static void LoadStarted(SaveGame save)
    {
        StartTimer();
        _labelText = LocalizationHelper.Get(_loadStartedKey, _stringSheet);
    }

    static void LoadFinished(SaveGame save)
    {
        StartTimer();
        _labelText = LocalizationHelper.Get(_loadFinishedKey, _stringSheet);
    }

    static void LoadFailed(SaveGame save)
    {
        StartTimer();
        _labelText = LocalizationHelper.Get(_loadFailedKey, _stringSheet);
    }

    /// <summary>
    /// Every handler calls this before setting its text, so a later event replaces both the message
    /// and the full countdown.
    /// </summary>
    static void StartTimer()
    {
        _labelEnabled = true;
        _remainingTime = _timeVisible;
    }
}
