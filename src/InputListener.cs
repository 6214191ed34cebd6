/*
 * Reads the engine's pointer each frame. mouseDown tells whether it is held, touchPosition where
 * it is, measured in screen pixels from the screen centre; a press raises TouchScreen with the
 * press position in the same terms (the Joystick anchors there).
 */
using System;
using UnityEngine;

public class InputListener : MonoBehaviour
{
    public static bool mouseDown;
    public static Vector3 touchPosition;
    public static event Action<Vector3> TouchScreen = delegate { };

    void Update()
    {
        mouseDown = Input.GetMouseButton(0);
        touchPosition = Input.mousePosition - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        if (Input.GetMouseButtonDown(0))
        {
            TouchScreen(touchPosition);
        }
    }
}
