/*
 * Each test plays the game by feeding text commands, one per line, to a Host (wait, press, get,
 * set, move, enter, exit, hit, axis, tilt, key, show) and then checks the lines written to the
 * console. Play resets the Engine, sends Console.Out to a buffer for the run and returns
 * everything printed. Lines picks lines out of that text by prefix. The command constants build on
 * each other (Ready, then Parked, then FireOut), so a change to one shifts every test that uses
 * the later ones. PlayerPrefs, Time.timeScale, AudioListener.pause and Application.loadedLevelName
 * keep their values after Play returns, which is why several tests assert on them directly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game as the start runs it: the scene "GamePlay" and the player's commands.</summary>
public class GameTests
{
    /// <summary>
    /// Four seconds is past the countdown: at 3.6 s the first test already sees panels 5 9 10.
    /// hideTutorial then closes panel 10, so play starts from panels 5 9.
    /// </summary>
    const string Ready = "wait 4\npress GameManager hideTutorial\n";
    // Level 1's only bay is at P1, (40, 0, 0); after the three colour steps the hose is on.
    const string Parked = Ready + "move 40 0 0 0\nenter Inner\nwait 3.5\n";
    /// <summary>
    /// This holds the Horizontal axis at 1 for three seconds and then releases it, which is enough
    /// to put out level 1's only fire. The last 3.5 s wait comes before the completion checks in
    /// PuttingOutTheLastFireCompletesTheLevel.
    /// </summary>
    const string FireOut = Parked + "axis Horizontal 1\nwait 3\naxis Horizontal 0\nwait 3.5\n";

    /// <summary>
    /// car and level go straight to the Host. Splitting on '\n' leaves an empty last piece when
    /// commands end with a newline (as Ready does), and that empty piece is passed to Run too.
    /// </summary>
    static string Play(string commands, int car = 1, int level = 1)
    {
        Engine.Reset();
        var output = new StringWriter();
        var console = Console.Out;
        // Everything written during the run is captured, including the Host's "get" and "show"
        // lines, the ad messages and the stub's Handheld.Vibrate line.
        Console.SetOut(output);
        try
        {
            var host = new Host(car, level);
            foreach (var line in commands.Split('\n'))
            {
                host.Run(line);
            }
        }
        finally
        {
            // The real console is restored even when a command throws, so later runs are not left
            // writing into a dead buffer. The exception itself still propagates and fails the
            // test.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// The match is by prefix. For example, "Drum =" keeps "Drum = active" but would drop a line
    /// such as "Drum has no …". The trailing '\r' is trimmed so lines compare the same under
    /// Windows line endings.
    /// </summary>
    static string[] Lines(string output, string start) =>
        output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(start)).ToArray();

    [Fact]
    public void LevelStartsAfterTheCountdown()
    {
        // Timeline: at 1.6 s the countdown shows Start0 and the bay is still inactive. At 2.6 s it
        // shows Start1 and the bay is active. At 3.6 s the HUD is shown. The siren texture is read
        // twice, 0.1 s apart.
        var o = Play("wait 1.6\nget Countdown.Image.overrideSprite\nget Bay(Clone)\nwait 1\nget Countdown.Image.overrideSprite\nget Bay(Clone)\n" +
            "wait 1\nshow\nget TutTilt\nget TutButtons\nget Player.CarUserControl.enabled\n" +
            "get Player.CarGameplay.Siren_Material.mainTexture\nwait 0.1\nget Player.CarGameplay.Siren_Material.mainTexture");
        Assert.Equal(new[] { "Countdown.Image.overrideSprite = Start0", "Countdown.Image.overrideSprite = Start1" }, Lines(o, "Countdown"));
        Assert.Equal(new[] { "Bay(Clone) = inactive", "Bay(Clone) = active" }, Lines(o, "Bay(Clone)"));
        Assert.Equal(new[] { "panels: 5 9 10" }, Lines(o, "panels"));
        // Concatenating by prefix fixes the order that is checked, whatever order show printed the
        // lines in.
        Assert.Equal(new[] { "coin_txt: 0", "Distance_mesh: LEVEL : 1", "Timer: Time : 64", "Health: 100", "Water: 100" },
            Lines(o, "coin_txt").Concat(Lines(o, "Distance_mesh")).Concat(Lines(o, "Timer")).Concat(Lines(o, "Health")).Concat(Lines(o, "Water")));
        Assert.Contains("TutTilt = active", o);
        Assert.Contains("TutButtons = inactive", o);
        Assert.Contains("Player.CarUserControl.enabled = True", o);
        // Two distinct lines mean the siren's texture changed within those 0.1 s.
        Assert.Equal(2, Lines(o, "Player.CarGameplay.Siren_Material").Distinct().Count());
        Assert.Contains("AD: interstitial requested and loaded", o);
    }

    [Fact]
    public void ArrowPointsAtTheNextBay()
    {
        var o = Play("wait 4\nget Arrow.Transform.eulerAngles\nmove 40 0 -20 0\nwait 0.02\nget Arrow.Transform.eulerAngles");
        // After the move the truck stands at (40, 0, -20), straight in front of the bay at (40, 0,
        // 0) along +z. The arrow's yaw is therefore 0. The 0.02 s wait gives the arrow one update.
        Assert.Equal(new[] { "Arrow.Transform.eulerAngles = (5.71, 89.14, 0.00)", "Arrow.Transform.eulerAngles = (10.99, 0.00, 0.00)" },
            Lines(o, "Arrow"));
    }

    [Fact]
    public void DriveButtonsReachTheCarAndTheSchemeIsStored()
    {
        var o = Play("wait 4\nget Buttons\npress Canvas changeControll\nget Buttons\n" +
            "press Canvas AccDown\npress Canvas BrakeDown\nwait 0.02\nget ControlValue.Text.text\n" +
            "press Canvas BrakeUp\npress Canvas AccUp\nwait 0.02\nget ControlValue.Text.text\n" +
            "press Canvas RevDown\npress Canvas LeftDown\nwait 0.1\nget ControlValue.Text.text\n" +
            "press Canvas LeftUp\npress Canvas RightDown\nwait 0.2\nget ControlValue.Text.text\npress Canvas RightUp\n" +
            "press Canvas LeftDown\nwait 0.7\npress Canvas LeftUp\nwait 1\nget ControlValue.Text.text\nwait 0.02\nget ControlValue.Text.text\n" +
            "press GameManager Retry\nwait 4\nget Buttons");
        // The button panel shows up after changeControll and is still up after Retry, so the
        // chosen scheme survives loading the scene again.
        Assert.Equal(new[] { "Buttons = inactive", "Buttons = active", "Buttons = active" }, Lines(o, "Buttons"));
        // Only the fields after the first '_' are compared here. The steering value, which comes
        // first, is checked separately below.
        Assert.Equal(new[] { "1_1_True_", "0_-0.001_True_", "-0.5_0_True_", "-0.5_0_True_", "-0.5_0_True_", "-0.5_0_True_" },
            Lines(o, "ControlValue").Select(l => string.Join("_", l.Split('_').Skip(1))));
        // A line reads "ControlValue.Text.text = S_…". Splitting on spaces gives the S_… part at
        // index 2, and its first '_' field is the steering S.
        var steering = Lines(o, "ControlValue").Select(l => float.Parse(l.Split(' ')[2].Split('_')[0])).ToArray();
        // A released steer button brings the steering back to 0 and leaves it there.
        Assert.Equal(new[] { 0f, 0f, -0.2f, 0.2f, 0f, 0f }, steering.Select(s => (float)Math.Round(s, 3)));
    }

    [Fact]
    public void TiltSteersInTheTiltScheme()
    {
        var o = Play("wait 4\ntilt 0.5\nwait 0.04\nget ControlValue.Text.text");
        // A tilt of 0.5 shows up as steering 0.46 after 0.04 s. The rest of the line matches the
        // tilt scheme's other fields.
        Assert.Contains("ControlValue.Text.text = 0.46_0_0_True_", o);
    }

    [Fact]
    public void PauseAndResumeByEscapeAndByButtons()
    {
        var o = Play("wait 4\nkey Escape\nwait 0.1\nshow\nget PauseButton\nwait 1\nshow\nkey Escape\nwait 0.1\nshow\n" +
            "press GameManager Pause\nshow\npress GameManager Resume\nshow\npress GameManager Pause\npress GameManager warning_cancel\nshow");
        // Escape opens panel 3. After one more second it is still panel 3, and the time left is
        // unchanged (the first two "time left" lines are equal). Escape again resumes play, and
        // the clock moves. The Pause and Resume buttons toggle the same way, and warning_cancel
        // also returns to play.
        Assert.Equal(new[] { "panels: 3", "panels: 3", "panels: 5 9", "panels: 3", "panels: 5 9", "panels: 5 9" }, Lines(o, "panels"));
        var timeLeft = Lines(o, "time left");
        Assert.Equal(timeLeft[0], timeLeft[1]);
        Assert.NotEqual(timeLeft[1], timeLeft[2]);
        Assert.Contains("PauseButton = inactive", o);
        Assert.Contains("AD: showing the loaded interstitial", o);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void TutorialHidesAndStopsShowingAfterSixTimes()
    {
        // After six hideTutorial presses, panel 10 no longer appears, even after Retry starts the
        // level again.
        var o = Play("wait 4\nshow\n" + string.Concat(Enumerable.Repeat("press GameManager hideTutorial\n", 6)) +
            "show\npress GameManager Retry\nwait 4\nshow");
        Assert.Equal(new[] { "panels: 5 9 10", "panels: 5 9", "panels: 5 9" }, Lines(o, "panels"));
    }

    [Fact]
    public void WaterTankFillsTheTruck()
    {
        var o = Play(Ready + "enter Tank\nshow\nget Figure.Animator.bools\nget Tank.CapsuleCollider.enabled\n" +
            "wait 0.02\nget WaterTank.bl_MiniMapItem.enabled\nget WaterTank\nwait 1.3\nget WaterTank\n" +
            "press GameManager Retry\nwait 4\npress GameManager hideTutorial\nenter Tank\nshow");
        // A tank raises the water from 100 to 200 and pays 50 coins. The second tank, after Retry,
        // brings the coins to 100.
        Assert.Contains("Water: 200", o);
        // The coins of the run before are kept.
        Assert.Equal(new[] { "coin_txt: 50", "coin_txt: 100" }, Lines(o, "coin_txt"));
        Assert.Contains("Figure.Animator.bools = [jump, True]", o);
        Assert.Contains("Tank.CapsuleCollider.enabled = False", o);
        Assert.Contains("WaterTank has no bl_MiniMapItem", o);
        // The " =" in the prefix leaves out the "WaterTank has no bl_MiniMapItem" line. The tank
        // turns inactive within 1.3 s.
        Assert.Equal(new[] { "WaterTank = active", "WaterTank = inactive" }, Lines(o, "WaterTank ="));
    }

    [Fact]
    public void FireDrumCostsWater()
    {
        var o = Play(Ready + "enter DrumTrigger\nshow\nget Drum\nwait 2\nget Drum");
        Assert.Contains("Water: 95", o);
        Assert.Equal(new[] { "Drum = active", "Drum = inactive" }, Lines(o, "Drum ="));
    }

    [Fact]
    public void CrashesCostLifeUntilMoreLifeOrFailure()
    {
        // A 5-speed hit costs nothing. Each 60-speed hit costs 60, so health goes from 100 to 40,
        // and the next one ends the run on panel 1 with a vibration.
        var o = Play(Ready + "hit 5 Barrier\nget Health.Slider.value\nhit 60 Barrier\nget Health.Slider.value\nhit 60 Barrier\nshow");
        Assert.Equal(new[] { "Health.Slider.value = 100", "Health.Slider.value = 40" }, Lines(o, "Health"));
        Assert.Equal(new[] { "panels: 1" }, Lines(o, "panels"));
        Assert.Contains("Handheld.Vibrate", o);

        // With coins from coinAdd, a fatal hit opens panel 11 instead of failure. getMoreLife
        // returns to play. After a second fatal hit, cancelMoreLife leads to panel 1.
        o = Play(Ready + "press GameManager coinAdd\nhit 100 Barrier\nshow\npress GameManager getMoreLife\nshow\n" +
            "hit 100 Barrier\nshow\npress GameManager cancelMoreLife\nshow");
        Assert.Equal(new[] { "panels: 11", "panels: 5 9", "panels: 11", "panels: 1" }, Lines(o, "panels"));
        Assert.Equal(new[] { "Health: 20" }, Lines(o, "Health"));
        Assert.Equal(new[] { "coin_txt: 100" }, Lines(o, "coin_txt"));
    }

    [Fact]
    public void TimeRunningOutOffersMoreTimeForCoins()
    {
        // With no coins, running out of time goes straight to panel 4 and a score of 0.
        var o = Play(Ready + "set Timer.timer.timeLeft 0.5\nwait 1\nshow");
        Assert.Equal(new[] { "panels: 4" }, Lines(o, "panels"));
        Assert.Contains("score_txt: Score : 0", o);

        // With coins, panel 12 stays up while the clock stays at 0. getMoreTime sets it to 20 s
        // and returns to play. When time runs out again, cancelMoreTime leads to panel 4.
        o = Play(Ready + "press GameManager coinAdd\nset Timer.timer.timeLeft 0.5\nwait 1\nshow\nwait 1\nshow\n" +
            "press GameManager getMoreTime\nshow\nset Timer.timer.timeLeft 0.5\nwait 1\npress GameManager cancelMoreTime\nshow");
        Assert.Equal(new[] { "panels: 12", "panels: 12", "panels: 5 9", "panels: 4" }, Lines(o, "panels"));
        Assert.Equal(new[] { "time left: 0", "time left: 0", "time left: 20", "time left: 0" }, Lines(o, "time left"));
        Assert.Equal(new[] { "coin_txt: 100" }, Lines(o, "coin_txt"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ParkingCountsOnlyWhenPrecise()
    {
        // The truck parks facing 180, then enters Top and leaves it again. It then moves at speed
        // 1 and stops for 0.1 s before the pad colour is read. At speed 1 the pad turns red. Only
        // after standing still for 3.5 s does the hose view (panels 5 7, pipe_camera, WATER) take
        // over.
        var o = Play(Ready + "move 40 0 0 180\nenter Inner\nwait 0.5\nmove 40 0 0 0\nenter Top\nwait 0.5\nexit Top\n" +
            "set Player.Rigidbody.velocity 1,0,0\nwait 0.5\nset Player.Rigidbody.velocity 0,0,0\nwait 0.1\nget Pad.Renderer.material.color\n" +
            "set Player.Rigidbody.velocity 1,0,0\nwait 1\nget Pad.Renderer.material.color\nset Player.Rigidbody.velocity 0,0,0\nwait 3.5\n" +
            "show\nget pipe_camera\nget WATER\nget MainCamera\nget Bay(Clone)");
        Assert.Equal(2, Lines(o, "Parked").Count(l => l == "Parked"));
        Assert.Equal(new[] { "Pad.Renderer.material.color = RGBA(0.400, 1.000, 1.000, 1.000)", "Pad.Renderer.material.color = RGBA(1.000, 0.000, 0.000, 1.000)" },
            Lines(o, "Pad"));
        Assert.Equal(new[] { "panels: 5 7" }, Lines(o, "panels"));
        Assert.Contains("pipe_camera = active", o);
        Assert.Contains("WATER = active", o);
        Assert.Contains("MainCamera = inactive", o);
        Assert.Contains("Bay(Clone) = inactive", o);
    }

    [Fact]
    public void QuickBayTurnsTheHoseOn()
    {
        // Entering QuickBay turns the hose on at once, without parking. The bay then goes inactive
        // within 0.4 s.
        var o = Play(Ready + "enter QuickBay\nshow\nget GameManager.pipemovement.enabled\nget Bay(Clone)\nwait 0.4\nget Bay(Clone)");
        Assert.Equal(new[] { "panels: 5 7" }, Lines(o, "panels"));
        Assert.Contains("GameManager.pipemovement.enabled = True", o);
        Assert.Equal(new[] { "Bay(Clone) = active", "Bay(Clone) = inactive" }, Lines(o, "Bay(Clone)"));
    }

    [Fact]
    public void PuttingOutTheLastFireCompletesTheLevel()
    {
        // The two score_txt reads, one second apart, show the time line and then the coin line of
        // the result screen.
        var o = Play(FireOut + "show\nget WATER\nwait 1\nget score_txt.Text.text\nwait 1\nget score_txt.Text.text");
        Assert.Equal(new[] { "panels: 0" }, Lines(o, "panels"));
        Assert.Contains("WATER = inactive", o);
        Assert.Equal(3390, PlayerPrefs.GetInt("TotalScore"));
        Assert.Contains("score_txt: Score : 3390", o);
        Assert.Equal(1, PlayerPrefs.GetInt("Car1Level"));
        Assert.Equal(new[] { "Time : 55", "Coin : 200" }, Lines(o, "score_txt.Text.text").Select(l => l.Split(" = ")[1]));
        Assert.Contains("AD: showing the loaded interstitial", o);
    }

    [Fact]
    public void TwoBayLevelGoesOnToTheNextBay()
    {
        // Level 11 has two bays. After the first fire, the next bay is active again and the hose
        // camera is off. Parking at (720, 0, 0) and putting out the second fire completes the
        // level.
        var o = Play(Ready + "enter Tank\nmove 40 0 0 0\nenter Inner\nwait 3.5\naxis Horizontal 1\nwait 3\naxis Horizontal 0\nwait 3.5\n" +
            "show\nget Bay(Clone)\nget pipe_camera\nmove 720 0 0 0\nenter Inner\nwait 7\nshow", 1, 11);
        Assert.Equal(new[] { "panels: 5 9", "panels: 0" }, Lines(o, "panels"));
        Assert.Contains("Bay(Clone) = active", o);
        Assert.Contains("pipe_camera = inactive", o);
        Assert.Equal(0, PlayerPrefs.GetInt("Car1Level"));
    }

    [Fact]
    public void HoseTurnsAndStopsWhenWaterRunsOut()
    {
        // Holding Vertical at 1 for 0.5 s tilts the pipe to 345°. Setting the water to 0.01
        // empties it within 0.1 s, which opens panel 13 and stops the hose.
        var o = Play(Parked + "axis Vertical 1\nwait 0.5\naxis Vertical 0\nget pipe.Transform.eulerAngles\n" +
            "set GameManager.GamePlay.water_level 0.01\nwait 0.1\nshow\nget WATER\nget GameManager.pipemovement.enabled");
        Assert.Contains("pipe.Transform.eulerAngles = (345.00, 0.00, 0.00)", o);
        Assert.Equal(new[] { "panels: 13" }, Lines(o, "panels"));
        Assert.Contains("WATER = inactive", o);
        Assert.Contains("GameManager.pipemovement.enabled = False", o);
    }

    [Fact]
    public void CameraZoneSwitchesToTheFrontCamera()
    {
        var o = Play(Ready + "enter CameraZone\nget MainCamera\nget front_camera\nexit CameraZone\nget MainCamera\nget front_camera");
        // The lines are ordered by where each first appears in the output. This gives the order
        // they were printed in, because all four lines differ.
        Assert.Equal(new[] { "MainCamera = inactive", "front_camera = active", "MainCamera = active", "front_camera = inactive" },
            Lines(o, "MainCamera").Concat(Lines(o, "front_camera")).OrderBy(l => o.IndexOf(l)));
    }

    [Fact]
    public void ResetPutsTheTruckAtTheStartOrTheLastCheckpoint()
    {
        // Without a checkpoint, the reset puts the truck back at the origin. After the checkpoint
        // is entered at (10, 0, 5) with yaw 90, the reset restores that position and rotation,
        // even from (100, 0, 100).
        var o = Play(Ready + "move 30 0 30 0\npress GameManager resetPostion\nget Player.Transform.position\n" +
            "move 10 0 5 90\nenter Checkpoint\nmove 100 0 100 0\npress GameManager resetPostion\nget Player.Transform.position\nget Player.Transform.eulerAngles");
        Assert.Equal(new[] { "Player.Transform.position = (0.00, 0.00, 0.00)", "Player.Transform.position = (10.00, 0.00, 5.00)", "Player.Transform.eulerAngles = (0.00, 90.00, 0.00)" },
            Lines(o, "Player.Transform"));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        // Next loads level 2, with the truck starting at (80, 0, 0), and Retry stays on level 2.
        // Level loads LevelSelection, where no GameManager exists.
        var o = Play("wait 4\npress GameManager Next\nwait 4\nshow\nget Player.Transform.position\npress GameManager Retry\nwait 4\nshow\npress GameManager Level\nget GameManager");
        Assert.Equal(new[] { "Distance_mesh: LEVEL : 2", "Distance_mesh: LEVEL : 2" }, Lines(o, "Distance_mesh"));
        Assert.Contains("Player.Transform.position = (80.00, 0.00, 0.00)", o);
        Assert.Contains("GameManager = missing", o);
        Assert.Equal("LevelSelection", Application.loadedLevelName);

        // Each Play starts from Engine.Reset. Menu pressed while paused still leaves the time
        // scale at 1.
        Play("wait 1\nkey Escape\nwait 0.1\npress GameManager Menu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Play("wait 1\npress GameManager Quit_app");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void AdButtonOpensTheStorePageOfTheAdShown()
    {
        // The shown ad's sprite name carries RandomAd.AdNumber, and pressing AD1 opens exactly one
        // store page.
        var o = Play("wait 4\nkey Escape\nwait 0.1\nget Ad.Image.overrideSprite\npress GameManager AD1");
        Assert.Contains("Ad.Image.overrideSprite = Ad" + RandomAd.AdNumber, o);
        Assert.Single(Lines(o, "Application.OpenURL: https://play.google.com/store/apps/details?id="));
    }

    [Fact]
    public void CountCoinCountsTheBurningFires()
    {
        var o = Play("wait 0.02");
        // Several lines may start with "1", but exactly one of them must be "1" itself after one
        // frame.
        Assert.Single(Lines(o, "1"), l => l == "1");
    }
}
