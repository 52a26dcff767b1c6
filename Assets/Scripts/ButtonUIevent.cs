/*
 * Turns on-screen button presses and, in tilt mode, device tilt into shared static throttle, brake
 * and steering values. Each physics step adds the matching ETCInput axes, clamps each sum to -1..1
 * and writes them into accelObj's position as x, y and z. Button handlers only set targets and
 * flags, and FixedUpdate ramps button steering toward full lock or back to centre. Update zeroes
 * everything while the controlls object is hidden, and the chosen layout is stored in PlayerPrefs
 * under "Controller".
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUIevent : MonoBehaviour {

	public static float moveCar;
	public static float handbrake_value;
	public static bool controle_active;
	public static float steerangle;
	public static int controllNumber;

	public GameObject[] vehicleControll;

	public AudioClip reverseSound;
	public GameObject accelObj;
	private AudioSource reverseSoundSource;
	public GameObject controlls;
	private bool steer;
	private bool steer1;
	private float smooth;

	public GameObject dpad;

	public Text CarControllValue;

	void Start()
	{
		moveCar = 0f;
		steerangle = 0f;
		handbrake_value = 0f;
		smooth = 2f;

		reverseSoundSource = this.gameObject.AddComponent<AudioSource> ();
		reverseSoundSource.clip = reverseSound;
		reverseSoundSource.volume = 1f;
		reverseSoundSource.loop = true;
		reverseSoundSource.rolloffMode = AudioRolloffMode.Custom;
		reverseSoundSource.enabled = false;

		// A missing key reads as 0, so the first run shows vehicleControll[1] with tilt steering;
		// values other than 0 or 1 leave both layouts as the scene set them.
		controllNumber = PlayerPrefs.GetInt ("Controller");

		controle_active = false;

		if (controllNumber == 0) {
			vehicleControll [0].SetActive (false);
			vehicleControll [1].SetActive (true);
		} else if (controllNumber == 1) {
			vehicleControll [0].SetActive (true);
			vehicleControll [1].SetActive (false);
		}

		
	}
	
	// Update is called once per frame
	void Update () {

		if (controlls.activeSelf) {
			controle_active = true;
			if(controllNumber == 0)
			{
				// Tilt mode overwrites steerangle every frame from the accelerometer x axis, so
				// button steering has no lasting effect there.
				steerangle = Input.acceleration.x * 1f;
			}
		} else {
			controle_active = false;
			moveCar = 0f;
			steerangle = 0f;
			handbrake_value = 0f;
		}

	}


	void FixedUpdate()
	{
		accelObj.transform.position = new Vector3 ((Mathf.Clamp (moveCar + ETCInput.GetAxis ("Vertical"), -1f, 1f)),
		((Mathf.Clamp (ETCInput.GetAxis ("Jump") + handbrake_value, -1f, 1f))),
		((Mathf.Clamp (ETCInput.GetAxis ("Horizontal") + steerangle, -1f, 1f))));
		// steer1 means a steering button is held and steer picks the side; with smooth at 2 a full
		// sweep from 0 to 1 takes half a second, e.g. 0.04 per step at a 0.02 s fixed step.
		if (steer && steerangle < 1f && steer1) {
			steerangle += smooth * Time.deltaTime;
		} else if (!steer && steerangle > -1f && steer1) {
			steerangle -= smooth * Time.deltaTime;
		}
		if (!steer1 && steerangle != 0) {
			
			// On release steerangle returns toward zero at the same rate, and Max and Min stop it
			// exactly at 0 instead of overshooting.
			if (steerangle > 0) {
				steerangle = Mathf.Max (steerangle - smooth * Time.deltaTime, 0f);
			} else if (steerangle < 1) {
				steerangle = Mathf.Min (steerangle + smooth * Time.deltaTime, 0f);
			}
			Debug.Log (steerangle);
		}

		CarControllValue.text = steerangle + "_" + moveCar + "_" + handbrake_value+"_"+controle_active + "_";
}

	public void AccDown(){
		moveCar = 1f;
		handbrake_value = 0;
	}
	public void AccUp(){
		handbrake_value = -0.001f;

		moveCar = 0f;
		reverseSoundSource.enabled = false;
	}		
	public void RevDown(){
		reverseSoundSource.enabled = true;
		moveCar = -0.5f;
		handbrake_value = 0f;
	}		
	public void LeftDown(){
		steer = false;
		steer1 = true;
	}		
	public void LeftUp(){
		steer1 = false;
	}		
	public void RightDown(){
		steer1 = true;
		steer = true;
	}		
	public void RightUp(){
		steer1 = false;
	}
	public void BrakeDown(){
		handbrake_value = 1f;
	}
	public void BrakeUp(){

		handbrake_value = 0f;
	}

	/// <summary>
	/// Switches to whichever layout is hidden, saves that choice and clears all inputs so no
	/// throttle or steering carries over.
	/// </summary>
	public void changeControll()
	{
		if (vehicleControll [0].activeSelf) {
			vehicleControll [0].SetActive (false);
			vehicleControll [1].SetActive (true);
			PlayerPrefs.SetInt ("Controller",0);
			controllNumber = 0;
		} else {
			vehicleControll [0].SetActive (true);
			vehicleControll [1].SetActive (false);
			PlayerPrefs.SetInt ("Controller",1);
			controllNumber = 1;

		}
		moveCar = 0f;
		steerangle = 0f;
		handbrake_value = 0f;
	}
	
}
