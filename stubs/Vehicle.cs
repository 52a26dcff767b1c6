// Stand-in for the vehicle package's car scripts, which GamePlay finds by name and switches on.
// They do nothing: the host moves the truck.
using UnityEngine;

public class CarController : MonoBehaviour
{
}

public class CarAudio : MonoBehaviour
{
}

public class CarUserControl : MonoBehaviour
{
}
