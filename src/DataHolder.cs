/*
 * The camera tuning that CameraController.SetParams applies: lens field of view, follow offset and
 * the player's screen position. Debug tools change Data and call SetParams again.
 */
public static class DataHolder
{
    public class CameraData
    {
        public float CameraFOV = 60f;
        public float CameraXpos = 0f;
        public float CameraYpos = 5f;
        public float CameraZpos = -10f;
        public float playerX = 0.5f;
        public float playerY = 0.5f;
    }

    public static CameraData Data = new CameraData();
}
