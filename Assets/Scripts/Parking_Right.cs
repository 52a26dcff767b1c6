/*
 * Sets ParkingTrigger's shared right-edge flag while the player touches this trigger, which blocks
 * the parking check until the player leaves.
 */
using UnityEngine;

public class Parking_Right : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_RightCollider = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_RightCollider = false;
        }
    }
}
