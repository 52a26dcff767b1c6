// The scene "GamePlay", built in code as Unity would load it from the scene file (scenes are not
// written here). Names and wiring are those the scripts and the host's commands look for; art is
// blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public static void Build()
    {
        var manager = Make("GameManager");
        var game = manager.AddComponent<GamePlay>();
        var trolly = manager.AddComponent<TrollyManagement>();
        manager.AddComponent<soundControll>();
        manager.AddComponent<AD>();
        manager.AddComponent<pipemovement>().enabled = false;
        manager.AddComponent<AudioSource>().enabled = false;
        manager.AddComponent<CountCoin>();
        game.arrow = Make("Arrow", manager);

        var prefabs = Make("Prefabs", active: false);
        game.Players = new[] { Car("Car1", prefabs), Car("Car2", prefabs) };
        game.Enemy_ = new[] { Bay(prefabs) };
        game.levelProps = Enumerable.Range(0, 20).Select(l => Level(l, trolly.levelPath[l], prefabs)).ToArray();

        game.camera = Make("MainCamera");
        game.camera.tag = "MainCamera";
        var camera = game.camera.AddComponent<Camera>();
        Make("Follow_Pipe").AddComponent<follow_pipe>().enabled = false;
        game._EnemyPosition = Make("Path");
        for (int i = 0; i < 38; i++)
        {
            Make("P" + i, game._EnemyPosition, new Vector3(40 * i, 0, 0)).AddComponent<Renderer>();
        }
        game.EnemyContainer = Make("Enemies");
        game.levelPropsPostion = Make("LevelProps");
        game.Force = Make("Force");
        game.coinAnimation = Make("CoinAnimation");
        game.MiniMap = Make("MiniMap", active: false);
        var ground = Make("Ground").AddComponent<Terrain>();
        Part("QuickBay", null, new Vector3(-50, 0, 50), new Vector3(4, 2, 6)).AddComponent<Parking_trig>();

        var canvas = Make("Canvas");
        game.MainCanvas = canvas.AddComponent<Canvas>();
        var buttons = canvas.AddComponent<ButtonUIevent>();
        Make("score_txt", canvas).AddComponent<Text>();
        game.go = Make("PauseButton", canvas);
        buttons.accelObj = Make("Accel", canvas);
        string[] panels = { "LevelComplete", "LevelFailed", "AllLevelsComplete", "Pause", "TimeUp", "HUD", "Countdown",
            "FireControls", "Spare", "Controls", "Tutorial", "MoreLife", "MoreTime", "NoWater" };
        game.UI = panels.Select((name, i) => Make(name, canvas, active: i == 5)).ToArray();
        var ad = Make("Ad", game.UI[3]);
        ad.AddComponent<Image>();
        ad.AddComponent<RandomAd>().AdList = Sprites("Ad", 8);
        var hud = game.UI[5];
        var texts = new[] { "P_txt", "coin_txt", "Distance_mesh", "FPS", "Timer" }.Select(name => Make(name, hud).AddComponent<Text>()).ToArray();
        texts[4].gameObject.AddComponent<timer>();
        game.healthSlider = Make("Health", hud);
        game.healthSlider.AddComponent<Slider>();
        game.waterlevel_Slider = Make("Water", hud);
        game.waterlevel_Slider.AddComponent<Slider>();
        game.UI[6].AddComponent<Image>();
        game.StartSprite = Sprites("Start", 2);
        buttons.controlls = game.UI[9];
        buttons.vehicleControll = new[] { Make("Buttons", game.UI[9]), Make("Tilt", game.UI[9]) };
        buttons.dpad = Make("Dpad", game.UI[9]);
        buttons.CarControllValue = Make("ControlValue", game.UI[9]).AddComponent<Text>();
        buttons.reverseSound = new AudioClip { name = "reverse" };
        game.tut = new[] { Make("TutButtons", game.UI[10]), Make("TutTilt", game.UI[10]) };

        var settings = Make("Settings");
        var adjust = settings.AddComponent<AdjustSettingsManager>();
        adjust.SetMainCamera(camera);
        adjust.SetMainTerrain(new[] { ground });
        adjust.fpsText = texts[3];
        adjust.useFpsText = true;
        adjust.colorGradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) } };
        settings.AddComponent<DemoRemoteControl>().settings = adjust;
        settings.AddComponent<FlyOverCamScript>().settingsManager = settings;

        Make("Barrier").AddComponent<Barrier>();
        var smoke = Make("Smoke");
        var destructor = smoke.AddComponent<TimedObjectDestructor>();
        destructor.timeOut = 2f;
        destructor.detachChildren = true;
        Make("Ember", smoke);
        var river = Make("River");
        river.AddComponent<Renderer>();
        river.AddComponent<ScrollUV>();
        Make("Popup").AddComponent<delete>();
    }

    static GameObject Car(string name, GameObject prefabs)
    {
        var car = Part(name, prefabs, default, new Vector3(2, 2, 4));
        car.tag = "Player";
        car.AddComponent<Rigidbody>();
        var play = car.AddComponent<CarGameplay>();
        car.AddComponent<CarController>().enabled = false;
        car.AddComponent<CarAudio>().enabled = false;
        car.AddComponent<CarUserControl>().enabled = false;
        play.pipe = Make("pipe", car, new Vector3(0, 2, 0));
        play.WATER = Make("WATER", car, active: false);
        play.ladder = Make("ladder", car);
        play.pipe_camera = Make("pipe_camera", car, active: false);
        play.pipe_camera.AddComponent<Camera>();
        play.front_camera = Make("front_camera", car, active: false);
        play.front_camera.AddComponent<Camera>();
        play.Siren_red = Make("Siren_red", car);
        play.Siren_blue = Make("Siren_blue", car);
        play.Siren_Light = new[] { new Texture { name = "SirenRed" }, new Texture { name = "SirenBlue" } };
        play.Siren_Material = new Material { name = "Siren" };
        return car;
    }

    static GameObject Bay(GameObject prefabs)
    {
        var bay = Make("Bay", prefabs);
        bay.AddComponent<bl_MiniMapItem>();
        Make("Pad", bay).AddComponent<Renderer>();
        Part("Inner", bay, default, new Vector3(4, 2, 6)).AddComponent<ParkingTrigger>();
        Part("Top", bay, new Vector3(0, 0, 4.5f), new Vector3(6, 2, 0.2f)).AddComponent<Parking_Top>();
        Part("Buttom", bay, new Vector3(0, 0, -4.5f), new Vector3(6, 2, 0.2f)).AddComponent<Parking_Buttom>();
        Part("Left", bay, new Vector3(-3, 0, 0), new Vector3(0.2f, 2, 9)).AddComponent<Parking_Left>();
        Part("Right", bay, new Vector3(3, 0, 0), new Vector3(0.2f, 2, 9)).AddComponent<Parking_Right>();
        Part("ParkedoutTopTrigger", bay, new Vector3(0, 0, 3.5f), new Vector3(4, 2, 0.2f));
        return bay;
    }

    /// <summary>A level's props; its fires stand 10 units to the right of the bays of its path.</summary>
    static GameObject Level(int index, int[] path, GameObject prefabs)
    {
        var level = Make("Level" + (index + 1), prefabs);
        var fires = Make("Fires", level);
        foreach (int bay in path.Skip(1))
        {
            var fire = Part("Fire", fires, new Vector3(40 * bay + 10, 0, 0), new Vector3(2, 4, 2));
            fire.GetComponent<BoxCollider>().center = new Vector3(0, 2, 0);
            fire.tag = "fire_trigger";
            fire.SetActive(false);
        }
        var tank = Make("WaterTank", level, new Vector3(-50, 0, 0));
        tank.AddComponent<bl_MiniMapItem>();
        var water = Make("Tank", tank);
        water.tag = "watercollector";
        water.AddComponent<CapsuleCollider>();
        Make("Figure", tank).AddComponent<Animator>();
        var drum = Make("Drum", level, new Vector3(-50, 0, 10));
        drum.AddComponent<bl_MiniMapItem>();
        Part("DrumTrigger", drum, default, new Vector3(1, 2, 1)).tag = "firedrum";
        Part("CameraZone", level, new Vector3(-50, 0, 20), new Vector3(4, 4, 4)).tag = "camera_trigger";
        Part("Checkpoint", level, new Vector3(-50, 0, 30), new Vector3(4, 4, 1)).tag = "lastPosition";
        return level;
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 at = default, bool active = true)
    {
        var go = new GameObject(name);
        if (parent)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = at;
        go.SetActive(active);
        return go;
    }

    static GameObject Part(string name, GameObject parent, Vector3 at, Vector3 box)
    {
        var go = Make(name, parent, at);
        go.AddComponent<BoxCollider>().size = box;
        return go;
    }

    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
}
