/*
 * Tests the game's standalone scripts by building each object as a scene would, stepping
 * Engine.RunFrame and asserting on the engine's shared static state. Make keeps the object
 * inactive while the setup delegate sets its fields, and Run turns a duration into a whole number
 * of fixed frames. Every test begins from Engine.Reset, so PlayerPrefs, QualitySettings and the
 * statics of scripts are expected to start fresh. The asserted numbers follow from a 0.02 second
 * frame unless a test passes another step.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scripts that live on their own objects, each set up as a scene holds it and run
/// through frames of the engine stand-in.</summary>
public class ScriptTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so this reset runs once before every
    /// test.
    /// </summary>
    public ScriptTests() => Engine.Reset();

    static void Run(float seconds, float dt = 0.02f)
    {
        // Rounding matters because 0.9f / 0.02f comes out just under 45 in floating point, and a
        // plain cast would run 44 frames instead of 45.
        for (int n = (int)Math.Round(seconds / dt); n > 0; n--)
        {
            Engine.RunFrame(dt);
        }
    }

    /// <summary>An object whose fields are set before its scripts wake, as a scene loads it.</summary>
    static T Make<T>(string name, Action<T> setup = null) where T : Component, new()
    {
        var go = new GameObject(name);
        // AddComponent on an inactive object puts off Awake, so the setup delegate runs before the
        // script's first callback, and SetActive(true) then wakes it.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// GetField returns null when no instance field of that name exists, so a misspelt name fails
    /// here with a NullReferenceException.
    /// </summary>
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    [Fact]
    public void TimedObjectDestructorDestroysAfterTimeOutAndKeepsDetachedChildren()
    {
        var kept = new GameObject("Kept");
        var smoke = Make<TimedObjectDestructor>("Smoke", d => { d.timeOut = 2f; d.detachChildren = true; kept.transform.parent = d.transform; });
        var lost = new GameObject("Lost");
        // Puff keeps its default timeout, which the checks below bound between 0.9 and 1.1
        // seconds.
        Make<TimedObjectDestructor>("Puff", d => lost.transform.parent = d.transform);

        Run(0.9f);
        // UnityEngine.Object converts to false once the object is destroyed, which is what these
        // checks rely on.
        Assert.True(lost);
        Run(0.2f);
        Assert.False(lost);
        Assert.True(smoke.gameObject);
        // After 2.1 seconds Smoke has passed its 2 second timeout, but Kept survives because
        // detachChildren unparents it first.
        Run(1f);
        Assert.False(smoke.gameObject);
        Assert.True(kept);
        Assert.Null(kept.transform.parent);
    }

    [Fact]
    public void ScrollUVMovesTheTextureOffsetWithTime()
    {
        var river = Make<Renderer>("River");
        river.gameObject.AddComponent<ScrollUV>();
        // 3 seconds gives an offset of 1.5 on both axes, a rate of 0.5 per second, checked to 3
        // decimal places.
        Run(3f);
        Assert.Equal(1.5f, river.material.mainTextureOffset.x, 3);
        Assert.Equal(1.5f, river.material.mainTextureOffset.y, 3);
    }

    [Fact]
    public void BarrierRotatesTheDoorOverTheGivenTime()
    {
        var barrier = Make<Barrier>("Barrier");
        barrier.transform.rotation = Quaternion.Euler(0f, 10f, 0f);
        // The angle is applied on top of the start rotation: from 10 degrees the door ends near 10
        // + 90 = 100, and halfway through the 2 seconds it sits near 55.
        barrier.StartCoroutine(barrier.RotateDoor(new Vector3(0f, 90f, 0f), 2f));
        Run(1f);
        Assert.InRange(barrier.transform.eulerAngles.y, 53f, 56f);
        Run(1.2f);
        Assert.InRange(barrier.transform.eulerAngles.y, 98f, 100.5f);
    }

    [Fact]
    public void DeleteRemovesItsObjectAfterThreeSecondsOrWhenAsked()
    {
        var popup = Make<delete>("Popup");
        var other = Make<delete>("Other");
        Run(0.1f);
        // deleteMe removes the object within one frame, well before the three second timer that
        // Popup still runs on.
        other.deleteMe();
        Run(0.02f);
        Assert.False(other.gameObject);
        Run(2.8f);
        Assert.True(popup.gameObject);
        Run(0.2f);
        Assert.False(popup.gameObject);
    }

    [Fact]
    public void SoundControlPausesAndUnpausesOnlyWhileSoundOnOffIsZero()
    {
        var sound = Make<soundControll>("GameManager");
        sound.muteSound();
        Assert.True(AudioListener.pause);
        sound.sound_();
        Assert.False(AudioListener.pause);
        sound.muteSound();
        // With soundOnOff set to 1, sound_ leaves the listener paused, and muteSound still pauses.
        PlayerPrefs.SetInt("soundOnOff", 1);
        sound.sound_();
        Assert.True(AudioListener.pause);
        sound.muteSound();
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void RandomAdPicksOneSpriteOnceAndAgainWhenCleared()
    {
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        var ad = Make<Image>("Ad");
        ad.gameObject.AddComponent<RandomAd>().AdList = sprites;
        Run(0.04f);
        Assert.Same(sprites[RandomAd.AdNumber], ad.overrideSprite);
        // Clearing the sprite does not bring it back, so a pick happens once and is not repeated
        // every frame.
        ad.overrideSprite = null;
        Run(0.04f);
        Assert.Null(ad.overrideSprite);
        // AdLoaded and AdNumber are static, so clearing AdLoaded makes the script pick again on
        // the next frame.
        RandomAd.AdLoaded = false;
        Run(0.02f);
        Assert.Same(sprites[RandomAd.AdNumber], ad.overrideSprite);
    }

    static AdjustSettingsManager Settings(Camera camera, Terrain terrain, Action<AdjustSettingsManager> setup = null) =>
        Make<AdjustSettingsManager>("Settings", s =>
        {
            // Camera and terrain are set inside the setup delegate so they are in place when the
            // manager wakes and runs its startup pass.
            s.SetMainCamera(camera);
            s.SetMainTerrain(new[] { terrain });
            setup?.Invoke(s);
        });

    [Fact]
    public void RemoteControlFlagsSwitchAutoAdjustOnce()
    {
        var settings = Settings(new GameObject("Camera").AddComponent<Camera>(), new GameObject("Ground").AddComponent<Terrain>());
        var remote = Make<DemoRemoteControl>("Remote", r => r.settings = settings);
        var flyOver = Make<FlyOverCamScript>("FlyOver", f => f.settingsManager = settings.gameObject);

        // Each flag is cleared once it has been handled, so setting it again is needed for the
        // next switch.
        remote.enabledSettingsDisable = true;
        Run(0.02f);
        Assert.False(settings.autoAdjustEnabled);
        Assert.False(remote.enabledSettingsDisable);
        remote.enabledSettingsEnable = true;
        Run(0.02f);
        Assert.True(settings.autoAdjustEnabled);
        remote.toggleEnabled = true;
        Run(0.02f);
        Assert.False(settings.autoAdjustEnabled);

        SetPrivate(flyOver, "enabledSettingsEnable", true);
        Run(0.02f);
        Assert.True(settings.autoAdjustEnabled);
        SetPrivate(flyOver, "enabledSettingsEnable", true);
        // With both private flags set in one frame, the result is disabled.
        SetPrivate(flyOver, "enabledSettingsDisable", true);
        Run(0.02f);
        Assert.False(settings.autoAdjustEnabled);
    }

    [Fact]
    public void AutoAdjustStepsDownWhenSlowAndUpWhenFastStoppingAtTheLimits()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var ground = new GameObject("Ground").AddComponent<Terrain>();
        var settings = Settings(camera, ground);

        // The startup pass: two steps down before any frame is measured.
        Assert.Equal(140f, QualitySettings.shadowDistance);
        Assert.Equal(990f, camera.farClipPlane);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(60f, ground.detailObjectDistance);
        Assert.False(QualitySettings.softVegetation);

        // Five frames of 0.1 seconds measure 10 fps. Enabled(false) stops the per-frame adjusting,
        // so only the direct ImproveSettings calls change settings, and 200 of them drive each
        // setting to its lowest value.
        Run(0.5f, 0.1f);
        settings.Enabled(false);
        for (int i = 0; i < 200; i++)
        {
            settings.ImproveSettings();
        }
        Assert.Equal(40f, QualitySettings.shadowDistance);
        Assert.Equal(250f, camera.farClipPlane);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(60f, ground.detailObjectDistance);

        // Twenty frames of 0.01 seconds raise the measured rate to 100 fps, and 100 calls step
        // each setting up to its ceiling and save the render distance.
        Run(0.2f, 0.01f);
        for (int i = 0; i < 100; i++)
        {
            settings.ImproveSettings();
        }
        Assert.Equal(500f, QualitySettings.shadowDistance);
        Assert.Equal(750f, camera.farClipPlane);
        Assert.Equal(0, QualitySettings.masterTextureLimit);
        Assert.Equal(250f, ground.detailObjectDistance);
        Assert.True(QualitySettings.softVegetation);
        Assert.Equal(750f, PlayerPrefs.GetFloat("settings_RD"));
    }

    [Fact]
    public void SettingsAreSavedLoadedAndCleared()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var ground = new GameObject("Ground").AddComponent<Terrain>();
        // Turning off quickOptimizeOnStartup keeps the startup pass from stepping down the values
        // this test saves and reloads.
        var settings = Settings(camera, ground, s => SetPrivate(s, "quickOptimizeOnStartup", false));
        QualitySettings.shadowDistance = 120f;
        QualitySettings.softVegetation = false;
        QualitySettings.masterTextureLimit = 1;
        QualitySettings.pixelLightCount = 3;
        camera.farClipPlane = 600f;
        ground.detailObjectDistance = 90f;
        settings.SaveCurrentSettings();

        QualitySettings.shadowDistance = 150f;
        QualitySettings.softVegetation = true;
        QualitySettings.masterTextureLimit = 0;
        QualitySettings.pixelLightCount = 4;
        camera.farClipPlane = 1000f;
        ground.detailObjectDistance = 80f;
        // A second manager loads the saved values when it wakes, replacing the changed ones.
        Settings(camera, ground, s => SetPrivate(s, "quickOptimizeOnStartup", false));
        Assert.Equal(120f, QualitySettings.shadowDistance);
        Assert.False(QualitySettings.softVegetation);
        Assert.Equal(1, QualitySettings.masterTextureLimit);
        Assert.Equal(3, QualitySettings.pixelLightCount);
        Assert.Equal(600f, camera.farClipPlane);
        Assert.Equal(90f, ground.detailObjectDistance);

        settings.ClearSavedSettings();
        QualitySettings.shadowDistance = 150f;
        // With the saved values cleared, loading leaves the current shadow distance as it is.
        settings.LoadSavedSettings();
        Assert.Equal(150f, QualitySettings.shadowDistance);
        Assert.Equal("", PlayerPrefs.GetString("settings_SV"));
    }

    [Fact]
    public void FpsTextShowsTheRateInTheGradientsColour()
    {
        var text = new GameObject("FPS").AddComponent<Text>();
        var gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) } };
        Settings(new GameObject("Camera").AddComponent<Camera>(), new GameObject("Ground").AddComponent<Terrain>(),
            s => { s.fpsText = text; s.useFpsText = true; s.colorGradient = gradient; });
        // 3 seconds of 0.02 second frames show "50", and 0.05 second frames then show "20", so the
        // text follows the measured frame rate.
        Run(3f);
        Assert.Equal("50", text.text);
        Assert.Equal(64, text.fontSize);
        Assert.True(text.color.g > 0.75f && text.color.r < 0.25f);
        Run(0.5f, 0.05f);
        Assert.Equal("20", text.text);
    }

    [Fact]
    public void InvalidCameraAndTerrainAreIgnoredAndDesiredFpsIsTaken()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var ground = new GameObject("Ground").AddComponent<Terrain>();
        var settings = Settings(camera, ground);
        // Null camera and terrain entries are ignored, so saving still reads the camera and
        // terrain set at startup.
        settings.SetMainCamera(null);
        settings.SetMainTerrain(new Terrain[] { null });
        settings.SaveCurrentSettings();
        Assert.Equal(camera.farClipPlane, PlayerPrefs.GetFloat("settings_RD"));
        Assert.Equal(ground.detailObjectDistance, PlayerPrefs.GetFloat("settings_DD"));

        settings.ToggleEnabled();
        Assert.False(settings.autoAdjustEnabled);
        settings.ToggleEnabled();
        Run(0.2f);
        float shadows = QualitySettings.shadowDistance;
        // At the measured 50 fps a desired 100 fps counts as slow, so one ImproveSettings call
        // lowers the shadow distance by a single 5 unit step.
        settings.SetDesiredFPS(100);
        settings.ImproveSettings();
        Assert.Equal(shadows - 5f, QualitySettings.shadowDistance);
    }
}
