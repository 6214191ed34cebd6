// Stand-in for the engine's audio mixer namespace: the game names it, and a namespace exists in
// an assembly only through a type, so it holds the mixer asset type, which does nothing.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
