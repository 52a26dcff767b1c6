using UnityEngine;

/// <summary>
/// Tells ParkingTrigger the car touches the bottom edge, which blocks parking.
/// </summary>
public class Parking_Buttom : MonoBehaviour
{
    public void OnTriggerEnter(Collider ParkingArea)
    {
        if (ParkingArea.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_ButtomCollider = true;
        }
    }
    public void OnTriggerExit(Collider ParkingArea)
    {
        if (ParkingArea.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_ButtomCollider = false;
        }
    }
}
