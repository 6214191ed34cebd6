using UnityEngine;

/// <summary>
/// Holds a forward speed value, 10 by default.
/// </summary>
public class Accelerator : MonoBehaviour
{
    public float ForwardSpeed = 10f;
}
