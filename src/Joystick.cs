/*
 * A virtual joystick over the whole screen. While connected it takes InputListener's presses: a
 * press anchors it at the touch, and MoveVecNormal is the drag from that anchor divided by Radius
 * (screen pixels), each axis clamped to -1..1, so a sideways drag of Radius steers fully. With no
 * touch held it reads zero. InputListener_TouchScreen(Vector3.zero) anchors it at the screen
 * centre.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public static Joystick Instance { get; private set; }

    public float Radius = 150f;

    Vector3 anchor;

    public bool Connected { get; private set; }

    public Vector3 MoveVecNormal
    {
        get
        {
            if (!Connected || !InputListener.mouseDown) return Vector3.zero;
            var drag = (InputListener.touchPosition - anchor) / Radius;
            return new Vector3(Mathf.Clamp(drag.x, -1f, 1f), Mathf.Clamp(drag.y, -1f, 1f), 0);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public Joystick Connect()
    {
        if (!Connected)
        {
            InputListener.TouchScreen += InputListener_TouchScreen;
            Connected = true;
        }
        return this;
    }

    public void Disconnect()
    {
        InputListener.TouchScreen -= InputListener_TouchScreen;
        Connected = false;
    }

    public void InputListener_TouchScreen(Vector3 position)
    {
        anchor = position;
    }

    void OnDestroy()
    {
        Disconnect();
    }
}
