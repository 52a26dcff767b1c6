// Stand-in for the on-screen joystick package: its axes are the host's input axes.
using UnityEngine;

public static class ETCInput
{
    public static float GetAxis(string axisName) => Input.GetAxis(axisName);
}
