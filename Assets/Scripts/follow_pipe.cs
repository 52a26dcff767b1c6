using UnityEngine;

/// <summary>
/// The hose's pivot. It stays where the truck's pipe is until firedown hangs the pipe on it.
/// </summary>
public class follow_pipe : MonoBehaviour
{
    private CarGameplay _cargameplay;

    void Start()
    {
        _cargameplay = (CarGameplay)FindObjectOfType(typeof(CarGameplay));
    }

    void Update()
    {
        if (_cargameplay.pipe.transform.parent != transform)
        {
            transform.position = _cargameplay.pipe.transform.position;
            transform.rotation = _cargameplay.pipe.transform.rotation;
        }
    }
}
