using UnityEngine;

/// <summary>
/// Tells ParkingTrigger the car touches the left edge, which blocks parking.
/// </summary>
public class Parking_Left : MonoBehaviour
{
    public void OnTriggerEnter(Collider ParkingArea)
    {
        if (ParkingArea.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_LeftCollider = true;
        }
    }
    public void OnTriggerExit(Collider ParkingArea)
    {
        if (ParkingArea.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_LeftCollider = false;
        }
    }
}
