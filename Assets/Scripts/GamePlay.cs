/*
 * Runs one level of a vehicle mission. On start it reads the chosen car and level from
 * PlayerPrefs, spawns the level props and the player vehicle, and creates a chain of target
 * objects at marker positions listed in TrollyManagement. It then reveals the targets one at a
 * time while an arrow points at the current one. The Initializ coroutine turns on the vehicle
 * scripts and HUD after short delays, and sceneLoaded and GameStart gate input and the
 * end-of-level paths. Life, water, coins and the shared timer feed a HUD refreshed by
 * updateStatus. Completing, running out of time and failing all end in saveScore, while
 * SetActiveItem switches UI panels by index and lastUi remembers which one to return to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;//list

using UnityEngine.UI;
using System;

    public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives a scene reload; Start clears it before each level begins.
    /// Every end-of-level path checks and clears it so that only the first ending counts.
    /// </summary>
    public static bool GameStart;
    /// <summary>
    /// Number of targets still to reach. Update uses totalParking minus this value as the index of
    /// the target the arrow follows.
    /// </summary>
    public static int ParkingAreaLeft;
    public Sprite[] StartSprite;
	public GameObject[] UI;
	public GameObject[] Players;
	public GameObject[] tut;
	public GameObject[] levelProps;
	public Canvas MainCanvas;
	public GameObject arrow;
	public GameObject Force;
	public GameObject EnemyContainer;
	public GameObject levelPropsPostion;
	public GameObject healthSlider;
	public GameObject coinAnimation;
	public GameObject waterlevel_Slider;
	[HideInInspector]
	public GameObject PlayerVehicle;
	[HideInInspector]
	public int CarNumber;
	[HideInInspector]
	public int currentlevel;
	private Text PText;
	private Text fps;
	private Text parking_txt;
	private Text Coin_txt;
	private Text Distance_Text;
	private bool sceneLoaded;
	private GameObject[] parkingArea;
	private GameObject player;	
	private int totalParking;
	private int totalParked;
	private int levelname;
	private int life;
	private int lastUi;
	private int totalCoin;
	private int levelscore;
	private int CoinTarget;
	private float water_level;
	/// <summary>
	/// Scratch array of UI indices passed to SetActiveItem.
	/// </summary>
	private int[] tempObj;
	/// <summary>
	/// Marker indices already picked by _RandomNumber, one slot per marker, first filled with 100
	/// so that no real marker index matches an empty slot.
	/// </summary>
	private int[] newvalue;
	private int randomNumber;
	private int parkingAreaAdded;
	private int nextValue;
	[HideInInspector]
	public Vector3 newPostion;
	[HideInInspector]
	public Vector3 newRotaion;
	[HideInInspector]
	public GameObject lastPostionObject;
	private	bool newValue;
	private bool playerPlaced;
	
	private soundControll soundhandler;
    public GameObject _EnemyPosition;
    public GameObject[] Enemy_;
    public GameObject camera;
    private TrollyManagement trollyData;
    private CarGameplay _cargameplay;
    private GameObject carload;
    public GameObject _follow_pipe;
    [HideInInspector]
    public GameObject _Level;
    private int postionNumber;
    /// <summary>
    /// Per-level upper bound on the marker index _RandomNumber may pick, indexed by currentlevel -
    /// 1.
    /// </summary>
    private int[] playerPostion = new int[] {0,21,3,8,9,4,1,14,13,16,17,8,15,11,15,16,17,13,12,1};
    private int[] oldValue = new int[] { };
    /// <summary>
    /// Bonus seconds per car and level, added to the level timer in loadGameAssets.
    /// </summary>
    public int[][] extraTime = new int[][]{
				new int[]{20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20}//car1
                ,new int[]{20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20,20}//car2
				};
    public GameObject MiniMap;
    public GameObject go; 

    AD Ad;
	void Start () 
    {
        Ad = (AD)GetComponent(typeof(AD));

        // Cleared before the coroutine runs; loadCar inside Initializ sets it again during the
        // same frame.
        GameStart = false;
		Time.timeScale = 1;
		sceneLoaded = false;
		StartCoroutine(Initializ());
		Screen.sleepTimeout = -1;
		soundhandler = transform.GetComponent<soundControll>();
		soundhandler.sound_();
        
	}

	// Update is called once per frame
	void Update () 
	{
		// sceneLoaded only becomes true at the end of Initializ, after totalParking has been set,
		// so the index below is valid. When no targets are left it points at the last slot of
		// parkingArea, which loadCar never fills, so the null check skips it.
		if (GameStart && parkingArea.Length > 0 && sceneLoaded)
		{
            if (parkingArea[totalParking - ParkingAreaLeft])
            {
                arrow.transform.LookAt(parkingArea[totalParking - ParkingAreaLeft].transform);
            }
			
		}
		if (Input.GetKeyDown(KeyCode.Escape) && sceneLoaded && GameStart)
		{
			// Escape is ignored while the buy-life (11) or buy-time (12) offer is open.
			if (lastUi == 11 || lastUi == 12)
			{
				return;
			}
			RandomAd.AdLoaded = false;
			// UI[3] is the pause panel, so Escape toggles between Pause and Resume.
			if (!UI[3].activeSelf)
			{
				Pause();
			}else
			{
				Time.timeScale = 1;
				Resume();
			}
		}
	}
	IEnumerator Initializ()
	{
        // Needed before loadCar and loadGameAssets, which both index its tables.
        trollyData = GetComponent<TrollyManagement>();
		loadCar();
        
        loadGameAssets(); 
     
		tempObj = new int[]{6};
		SetActiveItem(tempObj);
		lastUi = 6;
        arrowDistance(0); 
		yield return new WaitForSeconds(0.5f);
        Ad.RequestInterstitial();
        
		// The vehicle scripts are looked up by name and switched on only after the first
		// half-second delay.
		MonoBehaviour carControll  = (MonoBehaviour)PlayerVehicle.GetComponent("CarController");
		MonoBehaviour carAudio = (MonoBehaviour)PlayerVehicle.GetComponent("CarAudio");
		MonoBehaviour carUserControl = (MonoBehaviour)PlayerVehicle.GetComponent("CarUserControl");

		carControll.enabled = true;
		carAudio.enabled = true;
        carUserControl.enabled = true;
		transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
		transform.GetComponent<AudioSource>().enabled = true;
		yield return new WaitForSeconds(1);
		 // Counts how many times the tutorial has been dismissed; hideTutorial increments it.
		 int uicheck = PlayerPrefs.GetInt("UIcheck");
		
		// loadCar sizes parkingArea as the whole path, including the player's start marker, so
		// this is the number of targets. For example, path {0,1,18} gives 3 - 1 = 2.
		totalParking = parkingArea.Length-1;
		ParkingAreaLeft = totalParking;
        Debug.Log(ParkingAreaLeft);
        // Swaps UI[6]'s image between the two start sprites, one second apart, before play begins.
        UI[6].gameObject.GetComponent<Image>().overrideSprite = StartSprite[0];
        yield return new WaitForSeconds(1);
        UI[6].gameObject.GetComponent<Image>().overrideSprite = StartSprite[1];
        parkingArea[0].SetActive(true);
        yield return new WaitForSeconds(1);
       
		GameStart = true;
		updateStatus();
        MiniMap.SetActive(true);
		// On level 1 the tutorial panel (10) is added until it has been dismissed six times
		// (counts 0 to 5).
		if (currentlevel == 1 && uicheck <= 5)
		{

			tempObj = new int[]{5,9,10};
			SetActiveItem(tempObj);
			tutorial();
		}else
		{
			tempObj = new int[]{5,9};
			SetActiveItem(tempObj);
			lastUi = 9;
		}
        // The vehicle stays kinematic through the start sequence and only gets physics from here
        // on.
        PlayerVehicle.GetComponent<Rigidbody>().isKinematic = false;
		sceneLoaded = true;
        GameObject.Find("Follow_Pipe").GetComponent<follow_pipe>().enabled = true;

        _cargameplay = (CarGameplay)FindObjectOfType(typeof(CarGameplay));
        StartCoroutine(_cargameplay.siren_light());
	}
	public void updateStatus()
	{
		// Also stores the water level in PlayerPrefs, so every change made through these helpers
		// is saved.
		Coin_txt.text = ""+PlayerPrefs.GetInt("Coin");
        PText.text = "Life : "+life;
		Distance_Text.text = "LEVEL : "+currentlevel;
        healthSlider.GetComponent<Slider>().value = life;
        waterlevel_Slider.GetComponent<Slider>().value = water_level;
		PlayerPrefs.SetFloat("WaterLevel",water_level);
	}
	public void tutorial()
	{
		int controlller = PlayerPrefs.GetInt("Controller");
		// Only level 1 has a tutorial. The controller setting picks which of the two tutorial
		// panels is shown.
		if (currentlevel > 1)
		{
			return;
		}
		if (controlller == 0)
		{
			tut[1].SetActive(true);
			tut[0].SetActive(false);
		}else
		{
			tut[1].SetActive(false);
			tut[0].SetActive(true);
		}
	}
	public void hideTutorial()
	{
		Debug.Log("hideTut");
		PlayerPrefs.SetInt("UIcheck",PlayerPrefs.GetInt("UIcheck")+1);
			tempObj = new int[]{5,9};
			SetActiveItem(tempObj);
			lastUi = 9;
	}
	public void coinCollect()
	{
		// Adds to both the per-level tally shown on the score screen and the stored coin balance.
		totalCoin += 50;
		PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin")+50);
		updateStatus();
	}
	public void coinAdd()
	{
		totalCoin += 200;
		PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin")+200);
		updateStatus();
	}
	public void watercollect()
	{
        // Adds the per-car, per-level amount from TrollyManagement and also grants 50 coins
        // through coinCollect.
        water_level = water_level + trollyData.levelwateradd[CarNumber - 1][currentlevel - 1];
		coinCollect();
		updateStatus();
	}
	public void waterdeduct()
	{
		 water_level = water_level - 0.05f;
		 updateStatus();
	}
    public void waterreduce()
    {
        water_level = water_level - 5f;
        updateStatus();
    }
    public void arrowDistance(int i) 
    {
        // Each car has only one entry in arrowDistance, so only index 0 is valid.
        arrow.transform.localPosition = trollyData.arrowDistance[CarNumber - 1][i];
    }
public void resetPostion()
	{
		// A zero x in newPostion is read as no saved position, and the vehicle returns to the
		// level's start marker (the first entry of its path). Otherwise it goes to newPostion with
		// the roll zeroed. In both cases velocity is cleared.
		if (newPostion.x == 0)
		{
            PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][0]).transform.rotation;
            PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][0]).transform.position;
        }
		else
		{
			PlayerVehicle.transform.eulerAngles = new Vector3(newRotaion.x,newRotaion.y,0);
			PlayerVehicle.transform.position = newPostion;
        }
        PlayerVehicle.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
	}
	public void loadCar()
	{
		// CarNumber is 1-based and indexes all per-car tables as CarNumber - 1.
		CarNumber = PlayerPrefs.GetInt("car");
		if (CarNumber == 1)
		{
			 // levelname is the highest level this car may play (completed count + 1).
			 // LeveComplete compares it with currentlevel before raising the unlock.
			 levelname = PlayerPrefs.GetInt("Car1Level")+1;
			 Debug.Log(levelname+" levelname");
		}
		else if (CarNumber == 2)
		{
			levelname = PlayerPrefs.GetInt("Car2Level")+1;
			 Debug.Log(levelname+" levelname");
		}
		currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        // Level props are chosen through propsPosition; child totalParked (0 here) of the props'
        // first child is shown first, and fireup advances it.
        _Level = Instantiate(levelProps[trollyData.propsPosition[currentlevel - 1][0]], levelPropsPostion.transform.position, levelPropsPostion.transform.rotation) as GameObject;
        _Level.gameObject.transform.GetChild(0).GetChild(totalParked).gameObject.SetActive(true);

        PlayerVehicle = Instantiate(Players[CarNumber-1],this.transform.position,this.transform.rotation) as GameObject;
        // This object becomes a child of the spawned vehicle, so it moves with the car.
        transform.parent = PlayerVehicle.transform;
        PlayerPrefs.SetString("carName",PlayerVehicle.name);
		
		GameStart = true;
		ParkingTrigger.PlayerCar = PlayerVehicle;
		newvalue = new int[_EnemyPosition.transform.childCount];
		for (int i = 0; i < _EnemyPosition.transform.childCount; i++)
		{
			
			// 100 marks an empty slot in newvalue. The marker renderers are hidden because the
			// markers only supply positions.
			newvalue[i] = 100;
			_EnemyPosition.transform.GetChild(i).GetComponent<Renderer>().enabled = false;
			
		}
       
		// The first path entry places the player and every later entry spawns an inactive target.
		// The array keeps the full path length, so its last slot stays empty.
		parkingArea = new GameObject[(trollyData.levelPath[currentlevel-1].Length)];
		for (int i = 0; i < trollyData.levelPath[currentlevel-1].Length ; i++)
		{
			if (!playerPlaced)
			{
				playerPlaced = true;
                PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.rotation;
                PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.position;
			}
			else
			{
                
                // Example for path {0,1,18}: the player is placed at marker 0, and targets at
                // markers 1 and 18 become parkingArea[0] and parkingArea[1].
                GameObject enemy = Instantiate(Enemy_[0],_EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.position, _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][i]).transform.rotation)as GameObject;
				enemy.transform.parent = EnemyContainer.transform;
				enemy.SetActive(false);
			parkingArea[parkingAreaAdded] = enemy;
				parkingAreaAdded += 1;
			}
		}
	}

	/// <summary>
	/// Picks a random marker index that is not already in newvalue and not above playerPostion for
	/// this level, and retries by recursion until one fits. For example, level 2 accepts 0 to 21
	/// apart from earlier picks. The pick is stored at newvalue[nextValue].
	/// </summary>
	private void _RandomNumber()
	{
		randomNumber = UnityEngine.Random.Range(0,_EnemyPosition.transform.childCount);
		oldValue = new int[newvalue.Length];
		newValue = true;
		for(int i = 0; i < newvalue.Length; i++) {
			oldValue[i] = newvalue[i];
			if (randomNumber == newvalue[i] || randomNumber > playerPostion[currentlevel-1])
				{
					newValue = false;
				}
		}
		
		if (newValue)
		{
			newvalue[nextValue] = randomNumber;
			nextValue += 1;
		}else
		{
			_RandomNumber();
		}
	}
	public void loadGameAssets()
	{ 
        timer.currentLevel = currentlevel;
        // Example for car 1, level 1: 35 + 20 + 10 = 65 seconds.
        float tempTime = trollyData.levelTimer[CarNumber - 1][currentlevel - 1] + extraTime[CarNumber - 1][currentlevel - 1] + 10;
		timer.timeLeft = (int)tempTime;
		life = 100;
        // The water level starts from the levelwatertarget table.
        water_level = trollyData.levelwatertarget[CarNumber - 1][currentlevel - 1];
		// These HUD texts are found by object name, so those objects must exist in the scene when
		// this runs.
		fps  		    = GameObject.Find("FPS").GetComponent<Text>();	
		PText 			= GameObject.Find("P_txt").GetComponent<Text>();
		PText.enabled 	= false;
		PText.resizeTextMaxSize = 12;
		Coin_txt 		= GameObject.Find("coin_txt").GetComponent<Text>();
		Coin_txt.resizeTextMaxSize = 12;	
		Distance_Text 	= GameObject.Find("Distance_mesh").GetComponent<Text>();
		Distance_Text.resizeTextForBestFit = true;
		Distance_Text.resizeTextMaxSize = 12;
		Distance_Text.horizontalOverflow = HorizontalWrapMode.Overflow;
		updateStatus();
	}

	public void warning_cancel()
	{
		Time.timeScale = 1;
		RandomAd.AdLoaded = false;
		// Returns to the full HUD (5 and 9) if that was the last panel, otherwise reopens the last
		// single panel.
		if (lastUi == 9)
		{
			tempObj = new int[]{5,9};
			SetActiveItem(tempObj);
		}else
		{
			tempObj = new int[]{lastUi};
			SetActiveItem(tempObj);
		}
	}
	public void Quit_app()
	{
        Time.timeScale = 1;
        Application.LoadLevel("LevelSelection");
	}
    /// <summary>
    /// Switches to hose mode: shows panel 7, swaps the main camera for the pipe camera, and
    /// re-parents Follow_Pipe under the vehicle and the pipe under Follow_Pipe. It then starts
    /// pipemovement and hides the first target after 0.3 s.
    /// </summary>
    public IEnumerator firedown()
    {
        tempObj = new int[] { 5 , 7 };
        SetActiveItem(tempObj);
        lastUi = 7;
        _cargameplay = (CarGameplay)FindObjectOfType(typeof(CarGameplay));

        camera.SetActive(false);

        _follow_pipe = GameObject.Find("Follow_Pipe");
        _follow_pipe.transform.parent = PlayerVehicle.transform;
        _cargameplay.pipe.transform.parent = _follow_pipe.transform;
        _cargameplay.pipe_camera.SetActive(true);
        _cargameplay.ladder.SetActive(false);
        pipemovement _pipemovement = gameObject.GetComponent<pipemovement>();
        _pipemovement.enabled = true;
        _pipemovement.start();
        yield return new WaitForSeconds(0.3f);
        parkingArea[0].SetActive(false);
    }
    public void fireup()
    {
        tempObj = new int[] { 5, 9 };
        SetActiveItem(tempObj);
        lastUi = 9;

        _cargameplay = (CarGameplay)FindObjectOfType(typeof(CarGameplay));

        camera.SetActive(true);
        _cargameplay.pipe_camera.SetActive(false);
        _cargameplay.ladder.SetActive(true);
        pipemovement pipemovement = gameObject.GetComponent<pipemovement>();
        pipemovement.enabled = false;
        // Moves the level-prop marker forward: the child for the last reached target is hidden and
        // the next one is shown.
        _Level.gameObject.transform.GetChild(0).GetChild(totalParked -1).gameObject.SetActive(false);
        _Level.gameObject.transform.GetChild(0).GetChild(totalParked).gameObject.SetActive(true);
    }
	public void enemyDown()
	{
		// Reveals the next target unless none are left. totalParked doubles as the index into
		// parkingArea.
		ParkingAreaLeft -= 1;
        Debug.Log(ParkingAreaLeft);
        totalParked += 1;
        if (ParkingAreaLeft <= 0)
        {
            return;
        }
        parkingArea[totalParked].SetActive(true);
        ParkingTrigger.parked = false;
	}
    public IEnumerator collisioneffect(float _life)
    {   
		
			// Damage is subtracted and clamped at 0.
			if (life > 0)
			{
				life -= (int)_life;
			}
			if (life < 0)
			{
				life = 0;
			}
			updateStatus();
		
		
		// At zero life the buy-life offer (panel 11) is shown if there are at least 100 coins and
		// the level is still running; otherwise the level fails.
		if (life <= 0 && PlayerPrefs.GetInt("Coin") >= 100 && GameStart)
		{
			tempObj = new int[]{11};
			SetActiveItem(tempObj);
			lastUi = 11;
			go.SetActive(false);
		}else if (life <= 0)
		{
			levelFailed();
		}
	yield return new WaitForSeconds(1);
    }
	public void getMoreLife()
	{
		// Ignored once the level has ended or the failed panel (1) is showing. Buying costs 100
		// coins for 20 life; without enough coins the level fails.
		if (!GameStart || lastUi == 1)
		{
			return;
		}
		PlayerVehicle.GetComponent<Rigidbody>().drag = 0.05f;
		 if (PlayerPrefs.GetInt("Coin") >= 100)
		{
			 life += 20;
			int coin = PlayerPrefs.GetInt("Coin");
			PlayerPrefs.SetInt("Coin",coin-100);
			tempObj = new int[]{5,9};
			SetActiveItem(tempObj);
			lastUi = 5;
			go.SetActive(true);
			updateStatus();
		}else
		{
            levelFailed();
		}
	}
	public void cancelMoreLife()
	{
		levelFailed();
	}
	public void getMoreTimePanel()
	{
		 if (PlayerPrefs.GetInt("Coin") >= 100)
			{
				tempObj = new int[]{12};
				SetActiveItem(tempObj);
				lastUi = 12;
				go.SetActive(false);
				// The game is frozen while the buy-time offer is shown; getMoreTime and
				// cancelMoreTime restore the time scale.
				Time.timeScale = 0;
            }
			else
			{
				Timeup();
			}
	}
	public void getMoreTime()
	{
		if (!GameStart)
		{
			return;
		}
		PlayerVehicle.GetComponent<Rigidbody>().drag = 0.05f;
		
		 if (PlayerPrefs.GetInt("Coin") >= 100)
			{
				
				// Buying costs 100 coins for 20 extra seconds on the shared timer.
				timer.timeLeft += 20;
				int coin = PlayerPrefs.GetInt("Coin");
				PlayerPrefs.SetInt("Coin",(coin-100));
				updateStatus();
				tempObj = new int[]{5,9};
				SetActiveItem(tempObj);
				lastUi = 5;
				go.SetActive(true);
				Time.timeScale = 1;
			}else
			{
				Timeup();
			}
	}
	public void cancelMoreTime()
	{
        Time.timeScale = 1;
        Timeup();
	}
	/// <summary>
	/// Hides every UI element and then shows only those whose index is listed in obj. Indices
	/// outside UI's range are ignored.
	/// </summary>
	public void SetActiveItem(int[] obj)
	{
		for (int i = 0; i < UI.Length; i++)
		{
			if (UI[i])
			{
				UI[i].SetActive(false);
			}
			for (int j = 0; j < obj.Length; j++)
			{
				if (obj[j] == i)
				{          
					UI[i].SetActive(true);
				}    
			}
		}
	}
	public void Pause()
	{

		Ad.ShowInterstitial();
		RandomAd.AdLoaded = false;
		Debug.Log("Pause");
		// The pause panel is opened directly and lastUi is left unchanged, so Resume can restore
		// the prior HUD.
		Time.timeScale = 0;
		tempObj = new int[]{3};
		SetActiveItem(tempObj);
		soundhandler.muteSound();
		go.SetActive(false);
	}
	public void Resume()
	{
        Time.timeScale = 1;
		// Returns to hose mode (panels 5 and 7) if that was active, otherwise to the normal HUD (5
		// and 9).
		if (lastUi == 7)
		{
			tempObj = new int[]{5,7};
			SetActiveItem(tempObj);
			lastUi = 7;
		}else
		{
			tempObj = new int[]{5,9};
			SetActiveItem(tempObj);
			lastUi = 9;
			soundhandler.muteSound();
		}
		
		go.SetActive(true);
		Ad.RequestInterstitial();
	}	
	public void Next()
	{
		Debug.Log("Next");
		// Reloads the same scene; loadCar then reads the increased CurrentLevel.
		PlayerPrefs.SetInt("CurrentLevel",(currentlevel+1));
		Application.LoadLevel(Application.loadedLevelName);

	}
	public void Retry()
	{
        // Time.timeScale is global and kept across scene loads, so it is reset before leaving a
        // paused scene.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
        Debug.Log("Retry");
		
	}
	public void Level()
	{
		Debug.Log("Level");
        Time.timeScale = 1;
        Application.LoadLevel("LevelSelection");
	}
	public void Menu()
	{
		Debug.Log("Menu");
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
	}
	 public void LeveComplete()
	 {
        // Called each time a target is finished: while targets remain, it only leaves hose mode
        // and returns. The level completes only when ParkingAreaLeft reaches 0.
        if (ParkingAreaLeft != 0)
        {
            fireup();
            return;
        }
        if (!GameStart)
		{
			return;
		}
        GameStart = false;
		PlayerVehicle.GetComponent<Rigidbody>().drag = 5;
		coinAdd();
		
		// The unlock count rises only when the newest unlocked level is beaten, and never beyond
		// level 20.
		if (levelname == currentlevel)
		{
			if (CarNumber == 1)
			{
				if (currentlevel < 20)
				{
					int car1Level = PlayerPrefs.GetInt("Car1Level");
					PlayerPrefs.SetInt("Car1Level",car1Level+1);
				}
			}else if (CarNumber == 2)
			{
				if (currentlevel < 20)
				{
                    Debug.Log(CarNumber + " Car2Level");
					int car2Level = PlayerPrefs.GetInt("Car2Level");
					PlayerPrefs.SetInt("Car2Level",car2Level+1);
				}
			}
		}
		if (currentlevel == 20)
		{
			
			tempObj = new int[]{2};
			SetActiveItem(tempObj);
			lastUi = 2;
		}else
		{
			// A new int[1] holds {0}, so panel 0 is shown.
			tempObj = new int[1];
			SetActiveItem(tempObj);
			lastUi = 0;
		}
		
		go.SetActive(false);
		

		saveScore(1);
		Ad.ShowInterstitial();
	}
	
	
	/// <summary>
	/// Every 5 seconds it moves parkingArea[1] to the next marker and restarts itself until every
	/// marker has been used.
	/// </summary>
	public IEnumerator checkPostion()
	{
        yield return new WaitForSeconds(5);
		
		if (postionNumber < _EnemyPosition.transform.childCount)
		{
            parkingArea[1].transform.position = _EnemyPosition.transform.GetChild(postionNumber).transform.position;
            parkingArea[1].transform.rotation = _EnemyPosition.transform.GetChild(postionNumber).transform.rotation;
			postionNumber += 1;
			StartCoroutine(checkPostion());
		}

	}
	public void Timeup()
	{

		if (!GameStart)
		{
			return;
		}
		GameStart = false;
		tempObj = new int[]{4};
		lastUi = 4;
		go.SetActive(false);
		SetActiveItem(tempObj);
		// Scores as a failure (2): totalParked × 100.
		saveScore(2);
		Ad.ShowInterstitial();
	}
	public void levelFailed()
	{
 		// Returns at once if the level has already ended, so a second ending cannot overwrite the
 		// first.
 		if (!GameStart)
		{
			return;
		}
		GameStart = false;
		tempObj = new int[]{1};
		lastUi = 1;
		go.SetActive(false);
		SetActiveItem(tempObj);
		saveScore(2);
		Ad.ShowInterstitial();
	}

	public void InsufficientWater ()
	{
		tempObj = new int[]{13};
		lastUi = 13;
		SetActiveItem(tempObj);
	}
	public void saveScore(int gameState)
	{
		if (gameState == 1)
		{
			// Success score example: 2 targets, 80 life, 30 water and 25 s left gives 2000 + 800 +
			// 300 + 250 = 3350.
			levelscore = ((totalParked*1000)+(life*10)+(((int)water_level)*10)+(((int)timer.timeLeft)*10));
		}else if (gameState == 2)
		{
			levelscore = totalParked*100;
		}
		int score = PlayerPrefs.GetInt("TotalScore")+levelscore;
		Text scoreText = GameObject.Find("score_txt").GetComponent<Text>();
		scoreText.text = "Score : "+levelscore;
		PlayerPrefs.SetInt("TotalScore",score);
		// Freezes the vehicle for every ending before the score loop starts.
		PlayerVehicle.GetComponent<Rigidbody>().drag = 5;
		PlayerVehicle.GetComponent<Rigidbody>().isKinematic = true;
		StartCoroutine(showScore());
		
	}
	/// <summary>
	/// Cycles the score, time left and coins in the score text one second apart, restarting itself
	/// without end.
	/// </summary>
	public IEnumerator showScore()
	{
		Text scoreText = GameObject.Find("score_txt").GetComponent<Text>();
		scoreText.text = "Score : "+levelscore;
		yield return new WaitForSeconds(1);
		scoreText.text = "Time : "+(int)timer.timeLeft;
		yield return new WaitForSeconds(1);
		scoreText.text = "Coin : "+totalCoin;
		yield return new WaitForSeconds(1);
		StartCoroutine(showScore());
	}
	public void AD1()
    {
        // Opens a store page chosen by RandomAd.AdNumber, 0 to 7. Any other value opens nothing.
        if(RandomAd.AdNumber == 0) //CIty - 0
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.cityhelicoptersimulatorgame");
        }

        if (RandomAd.AdNumber == 1) // FLight pilot 1
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightflypilotsimulator&hl=en");
        }

        if (RandomAd.AdNumber == 2) // FLight fly 2
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightflysim");
        }

        if (RandomAd.AdNumber == 3) // FLight 3
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightsimulator&hl=en");
        }

        if (RandomAd.AdNumber == 4) // HArvester
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.forageharvestersimulator");
        }

        if (RandomAd.AdNumber == 5) // Dirt trucker
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.hillClimbdirttrucker");
        }

        if (RandomAd.AdNumber == 6) // PLANE
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.planeparkingsimulator");
        }

        if (RandomAd.AdNumber == 7) // TRAIN
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.trainsimulatordrive");
        }

    }
}
