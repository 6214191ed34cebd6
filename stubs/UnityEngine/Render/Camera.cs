// Stand-in for the engine's Camera and RenderSettings: the values the game sets; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
        public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.CompareTag("MainCamera"));
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }
}
