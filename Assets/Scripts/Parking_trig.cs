/*
 * Starts GamePlay.firedown as soon as the player enters this trigger, with no stop or alignment
 * check, and tracks whether the player is inside.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Parking_trig : MonoBehaviour
{
    GamePlay gamestate;
    public bool in_trigger;
    // Start is called before the first frame update
    void Start()
    {
        gamestate = (GamePlay)FindObjectOfType(typeof(GamePlay));
        in_trigger = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            in_trigger = true;
           // Runs each time the player re-enters, so repeated entries start further firedown
           // coroutines.
           StartCoroutine(gamestate.firedown());
        }

    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {

            in_trigger = false;
           
        }

    }
}
