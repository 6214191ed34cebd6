/*
 * Applies TargetFramerate, 60 unless set in the inspector, as the application's frame rate target
 * at startup.
 */
using UnityEngine;

public class FramerateManager : MonoBehaviour
{
    public int TargetFramerate = 60;

    public void Awake()
    {
        Application.targetFrameRate = TargetFramerate;
    }
}
