using UnityEngine;

public class CountCoin : MonoBehaviour {
	private int totalCoin;

	// Use this for initialization
	void Start () {
		GameObject[] totCoin = GameObject.FindGameObjectsWithTag ("fire_trigger");
		Debug.Log (totCoin.Length);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
