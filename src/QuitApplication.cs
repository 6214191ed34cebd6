using UnityEngine;

/// <summary>
/// QuitApplication, this script uses the OnApplicationQuit() method in Unity to quit the application
/// </summary>
public class QuitApplication : MonoBehaviour
{
    public void OnApplicationQuit()
    {
        // Quitting from inside OnApplicationQuit has no further effect once the app is already
        // closing.
        Application.Quit();
    }
}
