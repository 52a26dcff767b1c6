using UnityEngine;

/// <summary>
/// The hose, on while the truck is parked at a fire: the joystick turns the pivot, water runs out
/// while it is on, and fireTime seconds on the fire put it out.
/// </summary>
public class pipemovement : MonoBehaviour
{
    public float turnSpeed = 30f;
    public float fireTime = 3f;

    private float sprayTime;
    private GamePlay gameplay;
    private CarGameplay _cargameplay;

    public void start()
    {
        gameplay = GetComponent<GamePlay>();
        _cargameplay = (CarGameplay)FindObjectOfType(typeof(CarGameplay));
        sprayTime = 0f;
        _cargameplay.WATER.SetActive(true);
    }

    void FixedUpdate()
    {
        if (!GamePlay.GameStart)
        {
            return;
        }
        gameplay._follow_pipe.transform.Rotate(-ETCInput.GetAxis("Vertical") * turnSpeed * Time.deltaTime, ETCInput.GetAxis("Horizontal") * turnSpeed * Time.deltaTime, 0f);
        gameplay.waterdeduct();
        if (PlayerPrefs.GetFloat("WaterLevel") <= 0)
        {
            stopWater();
            gameplay.InsufficientWater();
            return;
        }
        Transform pipe = _cargameplay.pipe.transform;
        RaycastHit hit;
        if (Physics.Raycast(pipe.position, pipe.TransformDirection(Vector3.forward), out hit, 50f) && hit.collider.gameObject.tag == "fire_trigger")
        {
            sprayTime += Time.deltaTime;
        }
        if (sprayTime >= fireTime)
        {
            stopWater();
            gameplay.enemyDown();
            gameplay.LeveComplete();
        }
    }

    void stopWater()
    {
        _cargameplay.WATER.SetActive(false);
        enabled = false;
    }
}
