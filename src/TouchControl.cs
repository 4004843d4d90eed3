using System;
using UnityEngine;

/// <summary>
/// Reads the on-screen pedals for Car_Controller: moveCar is 1 on the accelerator, -1 on reverse,
/// else 0, and handbrake holds while the brake is touched.
/// </summary>
[Serializable]
public class TouchControl : MonoBehaviour
{
    public GUITexture accelerator;
    public GUITexture reverse;
    public GUITexture brake;
    [NonSerialized]
    public static int moveCar;
    [NonSerialized]
    public static bool handbrake;

    public virtual void Update()
    {
        moveCar = 0;
        handbrake = false;
        for (int index = 0; index < Input.touchCount; index++)
        {
            Touch touch = Input.GetTouch(index);
            if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
            {
                continue;
            }
            if (this.accelerator.GetScreenRect().Contains(touch.position))
            {
                moveCar = 1;
            }
            else if (this.reverse.GetScreenRect().Contains(touch.position))
            {
                moveCar = -1;
            }
            if (this.brake.GetScreenRect().Contains(touch.position))
            {
                handbrake = true;
            }
        }
    }
}
