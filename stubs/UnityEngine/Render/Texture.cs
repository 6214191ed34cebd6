// Stand-in for the engine's Texture and Sprite: named images without pixels.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }
}
