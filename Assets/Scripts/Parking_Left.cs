/*
 * Sets ParkingTrigger's shared left-edge flag while the player touches this trigger, which blocks
 * the parking check until the player leaves.
 */
using UnityEngine;

public class Parking_Left : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_LeftCollider = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_LeftCollider = false;
        }
    }
}
