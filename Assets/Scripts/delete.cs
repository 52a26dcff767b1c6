using UnityEngine;

public class delete : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (gameObject, 3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void deleteMe(){
		Destroy (this.gameObject);
	}
}
