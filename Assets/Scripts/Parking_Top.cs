/*
 * Sets ParkingTrigger's shared top-edge flag while the player touches this trigger, which blocks
 * the parking check until the player leaves.
 */
using UnityEngine;

public class Parking_Top : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_topCollider = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_topCollider = false;
        }
    }
}
