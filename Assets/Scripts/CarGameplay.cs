/*
 * Reacts to the car's triggers and collisions by reporting to the scene's GamePlay object: water
 * pickups, fire drums, the last checkpoint reached, and a switch to the front camera inside camera
 * zones. player_State is found in Start, and gamestart turns on one second later through Enemy, so
 * checkpoint triggers touched at spawn are ignored. siren_light alternates the two siren objects
 * and the material texture every 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class CarGameplay : MonoBehaviour {

	private GamePlay player_State;
	public GameObject pipe;

	public GameObject WATER;
	public GameObject ladder;
	public GameObject pipe_camera;
	public GameObject front_camera;

	public GameObject Siren_red;
	public GameObject Siren_blue;
	public Texture[] Siren_Light;
	public Material Siren_Material;
	private bool gamestart;
	private bl_MiniMapItem icon;
	// Use this for initialization
	void Start () {
		gamestart = false;
		player_State = (GamePlay)FindObjectOfType (typeof(GamePlay));
		StartCoroutine(Enemy());

	}
	void OnTriggerEnter(Collider collider){
		if (collider.gameObject.tag == "watercollector")
		{
			// The collider is switched off first so the pickup counts once while its jump
			// animation plays during the 1.3 s before the parent is destroyed.
			collider.gameObject.GetComponent<CapsuleCollider>().enabled = false;
			collider.gameObject.transform.parent.GetComponent<bl_MiniMapItem>().DestroyItem(true);
			collider.gameObject.transform.parent.GetComponentInChildren<Animator>().SetBool("jump",true);
			Destroy(collider.gameObject.transform.parent.gameObject,1.3f);
			player_State.watercollect();
		}
		if(collider.gameObject.tag == "lastPosition" && gamestart)
		{
			Debug.Log (collider.gameObject.tag);
			// Only counted once gamestart is set; the car's position and Euler rotation at this
			// moment are stored along with the checkpoint object.
			player_State.lastPostionObject = collider.gameObject;
			player_State.newPostion = transform.position;
			player_State.newRotaion = transform.eulerAngles;


		}
		if(collider.gameObject.tag == "camera_trigger")
		{
			player_State = (GamePlay)FindObjectOfType (typeof(GamePlay));
			player_State.camera.SetActive(false);
			front_camera.SetActive (true);
		}
		if(collider.gameObject.tag == "firedrum")
		{
			// Disabling this trigger stops the drum from reducing water again during the 2 s
			// before its parent is destroyed.
			collider.enabled = false;
			player_State.waterreduce();
			Destroy(collider.gameObject.transform.parent.gameObject,2f);
			collider.gameObject.transform.parent.GetComponent<bl_MiniMapItem> ().DestroyItem (true);
		}

	}
	void OnTriggerExit(Collider collider){
		if(collider.gameObject.tag == "camera_trigger")
		{
			front_camera.SetActive (false);
			player_State.camera.SetActive(true);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		
		if (GamePlay.GameStart) {
			// Only impacts with a relative speed above 5, against objects not tagged jumper, bus
			// or road, count; the speed is passed to GamePlay's collision effect and the phone
			// vibrates.
			if (collision.relativeVelocity.magnitude > 5f && collision.gameObject.tag != "jumper" && collision.gameObject.tag != "bus" && collision.gameObject.tag != "road") {
				StartCoroutine(player_State.collisioneffect (collision.relativeVelocity.magnitude));
				Handheld.Vibrate ();
			}

		}

	}


	public IEnumerator Enemy()
	{
		yield return new WaitForSeconds(1f);
		gamestart = true;

	}

	public IEnumerator siren_light()
	{
		Siren_red.SetActive (true);
		Siren_blue.SetActive (false);
		Siren_Material.mainTexture = Siren_Light [0];

		yield return new WaitForSeconds (0.1f);
		Siren_red.SetActive (false);
		Siren_blue.SetActive (true);
		Siren_Material.mainTexture = Siren_Light [1];


		yield return new WaitForSeconds (0.1f);
		// Each cycle starts a fresh copy of itself, so the red and blue flash keeps repeating with
		// a 0.2 s period.
		StartCoroutine (siren_light());
	}


}
