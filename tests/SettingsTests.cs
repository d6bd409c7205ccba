/*
 * Checks the game's settings and front-end components inside a simulated world. Audio and graphics
 * settings are changed, saved, overwritten and then brought back, and each test checks both the
 * restored values and the live engine state they drive, such as AudioListener.volume,
 * QualitySettings and Application.loadedLevelName. The constructor runs TestWorld.Start, and xUnit
 * builds a new instance for every fact, so each test starts that way. Host.Step advances frames
 * and Host.SetKey feeds key input. Order matters: settings must be saved before they are
 * overwritten, so that Restart or RestoreSettings has something to bring back.
 */
using System.Collections.Generic;
using System.Linq;
using Fragment;
using Fragment.R2;
using Fragment.R2.GUI;
using Fragment.R2.GUI.Splash;
using Fragment.Utility;
using Fragment.Utility.ScreenControl;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    public SettingsTests()
    {
        TestWorld.Start();
    }

    [Fact]
    public void AudioSettingsAreSavedRestoredAndFollowed()
    {
        // Five settings change below, but the expected count is 4, so one of these calls is
        // expected not to raise StatusChanged.
        int changes = 0;
        System.Action onChange = () => changes++;
        AudioSettingsManager.StatusChanged += onChange;
        AudioSettingsManager.MasterVolume = 0.5f;
        AudioSettingsManager.MusicMuted = true;
        AudioSettingsManager.SetBusVolume(AudioSettingsManager.AudioBus.SFX, 0.3f);
        AudioSettingsManager.SetBusMuted(AudioSettingsManager.AudioBus.Voice, true);
        AudioSettingsManager.SpeakerMode = AudioSpeakerMode.Quad;
        // The handler is removed before saving, so the count covers only the setters above and the
        // static event keeps no reference to this test's closure.
        AudioSettingsManager.StatusChanged -= onChange;
        Assert.Equal(4, changes);
        // Only the values set above are persisted. The overrides that follow are never saved, so
        // after Restart they must be gone.
        AudioSettingsManager.SaveSettings();

        // 2 is out of range, and the listener volume is expected to be clamped to 1.
        AudioSettingsManager.MasterVolume = 2f;
        Assert.Equal(1f, AudioListener.volume);
        AudioSettingsManager.MusicMuted = false;
        AudioSettingsManager.SetBusVolume(AudioSettingsManager.AudioBus.SFX, 1f);
        AudioSettingsManager.SetBusMuted(AudioSettingsManager.AudioBus.Voice, false);
        AudioSettingsManager.SpeakerMode = AudioSpeakerMode.Stereo;
        // Restart rebuilds the world from saved settings, so every assertion below must see the
        // pre-save values, not the overrides from the lines above.
        TestWorld.Restart();

        Assert.Equal(0.5f, AudioListener.volume);
        Assert.True(MasterAudio.PlaylistsMuted);
        Assert.Equal(0.3f, MasterAudio.GrabBusByName("SFX").volume);
        Assert.True(AudioSettingsManager.IsBusMuted(AudioSettingsManager.AudioBus.Voice));
        // SFX was only given a volume, never muted, which shows that mute flags are kept per bus.
        Assert.False(AudioSettingsManager.IsBusMuted(AudioSettingsManager.AudioBus.SFX));
        Assert.Equal(AudioSpeakerMode.Quad, AudioSettings.speakerMode);

        // The object stays inactive until both components are attached, so CustomSoundSource sees
        // the AudioSource and its 0.8 volume when it starts.
        var go = new GameObject("Siren");
        go.SetActive(false);
        go.AddComponent<AudioSource>().volume = 0.8f;
        go.AddComponent<CustomSoundSource>();
        go.SetActive(true);
        // 0.24 is the source's 0.8 times the restored SFX bus volume of 0.3, compared to four
        // decimal places.
        Assert.Equal(0.24f, go.audio.volume, 4);
        // Muting the bus after the source is already running must still mute it, so sources follow
        // later bus changes.
        AudioSettingsManager.SetBusMuted(AudioSettingsManager.AudioBus.SFX, true);
        Assert.True(go.audio.mute);
    }

    [Fact]
    public void MusicFollowsTheGameState()
    {
        var control = MonoSingleton<GameStateControl>.Instance;
        // The Map state selects MapTheme at a playlist volume of 0.3. Three frames are stepped
        // before the next state change so the switch can finish.
        control.SetStateByType(GameState.Type.Map);
        Assert.Equal("MapTheme", MasterAudio.PlaylistClip);
        Assert.Equal(0.3f, MasterAudio.PlaylistVolume);
        Host.Step(3);
        control.SetStateByType(GameState.Type.Station);
        Assert.Equal(1f, MasterAudio.PlaylistVolume);
        // The mission's MusicTrackName, MissionMusic2, picks the MissionTheme2 clip when the
        // Mission state is entered.
        AppManager.Game.CurrentMission = new Mission(new MissionData { MusicTrackName = MusicTrackName.MissionMusic2 });
        control.SetStateByType(GameState.Type.Mission);
        Assert.Equal("MissionTheme2", MasterAudio.PlaylistClip);

        // The toggle message is checked against whatever mute state was current, so the test holds
        // whether music starts muted or not.
        bool muted = MasterAudio.PlaylistsMuted;
        AppManager.EventAggregator.Publish(new ToggleMusicMessage());
        Assert.Equal(!muted, MasterAudio.PlaylistsMuted);
    }

    [Fact]
    public void GraphicsSettingsAreSavedRestoredAndApplied()
    {
        var camera = new GameObject("Camera");
        camera.AddComponent<Bloom>();
        var ssao = camera.AddComponent<SSAOEffect>();
        camera.AddComponent<PostEffectStatusManager>();
        var detail = new GameObject("Detail");
        // TargetQuality 2 is the threshold: at quality level 1 this object is expected to be
        // inactive, and at 3 active.
        detail.AddComponent<QualityEffect>().TargetQuality = 2;
        int qualityChanges = 0, screenChanges = 0;
        // The counters stay subscribed through RestoreSettings, so the expected counts include any
        // raises it causes.
        System.Action onQuality = () => qualityChanges++, onScreen = () => screenChanges++;
        GraphicsController.QualityChanged += onQuality;
        GraphicsController.ScreenChanged += onScreen;

        GraphicsController.Screen.SetScreen(ScreenModes.FullScreen, 1280, 720, 0);
        GraphicsController.VSyncOn = false;
        GraphicsController.QualityLevel = 1;
        Assert.False(detail.activeSelf);
        // The SSAO entry is found by its SaveKey. Turning it off must also disable the SSAOEffect
        // component on the camera.
        PostEffect ssaoEffect = GraphicsController.PostEffects.Single(e => e.SaveKey == "SSAO");
        ssaoEffect.IsEnabled = false;
        Assert.False(ssao.enabled);
        GraphicsController.SaveSettings();

        GraphicsController.Screen.SetScreen(ScreenModes.Windowed, 800, 600, 0);
        GraphicsController.VSyncOn = true;
        GraphicsController.QualityLevel = 3;
        Assert.True(detail.activeSelf);
        ssaoEffect.IsEnabled = true;
        // RestoreSettings reloads the saved full-screen 1280×720 mode, VSync off, quality 1 and
        // SSAO off, undoing the changes made after SaveSettings.
        GraphicsController.RestoreSettings();
        GraphicsController.QualityChanged -= onQuality;
        GraphicsController.ScreenChanged -= onScreen;

        Assert.Equal(ScreenModes.FullScreen, GraphicsController.Screen.CurrentMode);
        Assert.Equal(1280, Screen.width);
        Assert.False(GraphicsController.VSyncOn);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.False(detail.activeSelf);
        Assert.False(ssao.enabled);
        Assert.Equal(3, qualityChanges);
        Assert.Equal(3, screenChanges);
    }

    [Fact]
    public void OptionsSliderShowsAndReportsItsValue()
    {
        var root = new GameObject("Volume");
        // The root stays inactive until the Bar slider and the Name and Amount labels are
        // children. The test later finds the labels by these names.
        root.SetActive(false);
        UISlider uiSlider = new GameObject("Bar").AddComponent<UISlider>();
        uiSlider.transform.parent = root.transform;
        foreach (string labelName in new[] { "Name", "Amount" })
            new GameObject(labelName).AddComponent<UILabel>().transform.parent = root.transform;
        Slider slider = root.AddComponent<Slider>();
        root.SetActive(true);
        var reported = new List<float>();
        slider.SliderValueChanged += (s, v) => reported.Add(v);

        slider.SetSliderName("Music");
        uiSlider.value = 0.2f;
        // 0.456 is expected to show as a text containing "46". DeltaValue is the change from the
        // previous value: 0.456 − 0.2 = 0.256.
        uiSlider.value = 0.456f;
        Assert.Equal("Music", root.transform.Find("Name").GetComponent<UILabel>().text);
        Assert.Contains("46", root.transform.Find("Amount").GetComponent<UILabel>().text);
        Assert.Equal(new[] { 0.2f, 0.456f }, reported);
        Assert.Equal(0.256f, slider.DeltaValue, 4);
        // ResetPreviousValue goes back to 0.2, the value before the last change. Reset goes to 0.
        slider.ResetPreviousValue();
        Assert.Equal(0.2f, slider.Value);
        slider.Reset();
        Assert.Equal(0f, slider.Value);

        // No UISlider is added here, yet one is expected on the handler's object, and its value
        // changes reach SliderValueChanged.
        var handler = new GameObject("Handler").AddComponent<SliderEventHandler>();
        float handled = -1;
        handler.SliderValueChanged += (s, v) => handled = v;
        handler.GetComponent<UISlider>().value = 0.7f;
        Assert.Equal(0.7f, handled);
    }

    [Fact]
    public void SplashScreensAndIntroVideo()
    {
        var splash = new GameObject("Splash").AddComponent<ChangeScene>();
        splash.Scene = SceneConfig.Scene.Loading;
        splash.TimeOut = 1;
        // With TimeOut 1, the scene is still MainMenu after 20 frames and Loading after 35, so the
        // wait spans between those frame counts on this host.
        Host.Step(20);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Host.Step(15);
        Assert.Equal("Loading", Application.loadedLevelName);

        new GameObject("Splash").AddComponent<ChangeScene>().Scene = SceneConfig.Scene.MainMenu;
        // Escape is held for a single frame, and the splash is expected to switch scenes at once
        // instead of waiting for a timeout.
        Host.SetKey(KeyCode.Escape, true);
        Host.Step();
        Host.SetKey(KeyCode.Escape, false);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Host.Step();

        // ChangeState switches the game state after its timeout, the same way ChangeScene switches
        // scenes.
        var state = new GameObject("State").AddComponent<ChangeState>();
        state.TypeToSet = GameState.Type.Map;
        state.TimeOut = 1;
        Host.Step(35);
        Assert.Equal(GameState.Type.Map, MonoSingleton<GameStateControl>.Instance.CurrentState.StateType);

        var movie = new MovieTexture { width = 400, height = 300, audioClip = new AudioClip() };
        var intro = new GameObject("Intro");
        intro.SetActive(false);
        var video = intro.AddComponent<LoadAndPlayVideo>();
        video.path = movie;
        video.scaling = ScalingMode.ScaleToFit;
        intro.SetActive(true);
        // Nothing is shown after 30 frames, and the movie appears within 35 more frames.
        Host.Step(30);
        Assert.Null(intro.guiTexture.texture);
        Host.Step(35);
        Assert.Same(movie, intro.guiTexture.texture);
        // ScaleToFit keeps the movie's 4:3 ratio: 1440 is the 400 width times 3.6, the factor that
        // makes the 300 height 1080.
        Assert.Equal(1440f, intro.guiTexture.pixelInset.width);
        Assert.Same(movie.audioClip, intro.audio.clip);
        Assert.True(movie.isPlaying && intro.audio.isPlaying);

        var scenery = new GameObject("Scenery");
        scenery.AddComponent<SceneOptimization>();
        // Adding SceneOptimization alone is expected to hand the object to static batching.
        Assert.Contains(scenery, StaticBatchingUtility.Combined);

        var textures = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
        var picture = new GameObject("Picture");
        picture.SetActive(false);
        picture.AddComponent<SetRandomTexture>().Textures = textures;
        picture.SetActive(true);
        Host.Step();
        // After one frame, the UITexture is expected to show one of the two given textures, chosen
        // at random.
        Assert.Contains(picture.GetComponent<UITexture>().mainTexture, textures);
    }
}
