using UnityEngine;

/// <summary>
/// Tells ParkingTrigger the car touches the top edge, which blocks parking.
/// </summary>
public class Parking_Top : MonoBehaviour
{
    public void OnTriggerEnter(Collider ParkingArea)
    {
        if (ParkingArea.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_topCollider = true;
        }
    }
    public void OnTriggerExit(Collider ParkingArea)
    {
        if (ParkingArea.gameObject.tag == "Player")
        {
            ParkingTrigger.Isouter_topCollider = false;
        }
    }
}
