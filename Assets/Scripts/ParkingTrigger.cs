/*
 * Detects when the player's car is parked inside this spot and runs a timed countdown to finish
 * it. Four edge scripts set the static outer flags while the car touches an edge, and this trigger
 * sets IsinnerCollider while the car is inside. Update waits until the car is inside, touching no
 * edge and stopped, then checks that it faces the right way. levelComplete then recolors the
 * marker three times and aborts if the car moves. If the car stays still, it calls
 * GamePlay.firedown and deactivates the spot's parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParkingTrigger : MonoBehaviour
{
    /// <summary>
    /// These are static, so every ParkingTrigger instance shares them, and Start on any instance
    /// clears them.
    /// </summary>
    public static bool Isouter_topCollider;
    public static bool Isouter_ButtomCollider;
    public static bool Isouter_LeftCollider;
    public static bool Isouter_RightCollider;

    public bool IsinnerCollider;

    /// <summary>
    /// Static and read through its Rigidbody in Update and levelComplete; it must reference the car
    /// before the player enters.
    /// </summary>
    public static GameObject PlayerCar;



    /// <summary>
    /// Stops Update from starting a second countdown while the car keeps sitting still; the
    /// countdown clears it again on success or abort.
    /// </summary>
    public static bool parked;
    private bool vehicleStoped;
    private bool vehicleStoped2;

    Transform bg;


    GamePlay parking;

    void Start()
    {

        IsinnerCollider = false;
        Isouter_topCollider = false;
        Isouter_ButtomCollider = false;
        Isouter_LeftCollider = false;
        Isouter_RightCollider = false;

        parking = (GamePlay) FindObjectOfType(typeof(GamePlay));


        parked = false;

        // The parent's first child, whose renderer color shows the countdown state: yellow on
        // exit, then cyan, yellow, green, or red if the car moves.
        bg = this.transform.parent.gameObject.transform.GetChild(0).transform;

    }


    void Update()
    {
        if (IsinnerCollider == true)
        {
            if (Isouter_topCollider == false && Isouter_ButtomCollider == false && Isouter_LeftCollider == false && Isouter_RightCollider == false)
            {
                // Must be stricter than the 0.05 abort limit in levelComplete, so a car that
                // starts a countdown is not at once judged as moving.
                if (PlayerCar.GetComponent<Rigidbody>().velocity.magnitude < 0.01f)
                {
                    Vector3 forward = PlayerCar.transform.TransformDirection(Vector3.forward);
                    RaycastHit hit;
                    Debug.Log(Physics.Raycast(PlayerCar.transform.position, forward, out hit, 50f));
                    // Counts only if a ray cast 50 units straight ahead hits the object named
                    // ParkedoutTopTrigger, so a car parked facing the wrong way never completes.
                    if (Physics.Raycast(PlayerCar.transform.position, forward, out hit, 50f))
                    {
                        Debug.Log(hit.collider.gameObject.name);
                        if (hit.collider.gameObject.name == "ParkedoutTopTrigger")
                        {

                            Debug.Log(parked);
                            if (parked == false)
                            {
                                Debug.Log("Parked");
                                parked = true;
                                StartCoroutine(levelComplete());
                            }
                        }
                    }
                }
            }
        }
    }


    public void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            IsinnerCollider = true;
        }

    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {

            IsinnerCollider = false;
            bg.GetComponent<Renderer>().material.color = Color.yellow;

            Debug.Log("carExit");
        }

    }

    IEnumerator levelComplete()
    {
        bg.GetComponent<Renderer>().material.color = new Color32(102, 255, 255, 255);
        yield return new WaitForSeconds(1.0f);

        // Checked once after each one-second wait; moving faster than 0.05 turns the marker red,
        // clears parked and ends the coroutine.
        if (PlayerCar.GetComponent<Rigidbody>().velocity.magnitude > 0.05f)
        {
            bg.GetComponent<Renderer>().material.color = Color.red;
            parked = false;
        }
        if (PlayerCar.GetComponent<Rigidbody>().velocity.magnitude > 0.05f)
        {
            yield break;
        }
        bg.GetComponent<Renderer>().material.color = new Color32(255, 255, 051, 255);
        yield return new WaitForSeconds(1.0f);

        if (PlayerCar.GetComponent<Rigidbody>().velocity.magnitude > 0.05f)
        {
            bg.GetComponent<Renderer>().material.color = Color.red;
            parked = false;
        }
        if (PlayerCar.GetComponent<Rigidbody>().velocity.magnitude > 0.05f)
        {
            yield break;
        }
        bg.GetComponent<Renderer>().material.color = new Color32(051, 255, 051, 255);

        yield return new WaitForSeconds(1.0f);

       
        // Clearing parked here lets another spot start its own countdown, because the flag is
        // shared by all instances.
        StartCoroutine(parking.firedown());
        parked = false;
        transform.parent.gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
        transform.parent.gameObject.SetActive(false);

    }
}
