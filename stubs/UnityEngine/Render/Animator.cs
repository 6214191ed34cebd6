// Stand-in for the engine's Animator: a Behaviour that can be switched on; no animation runs.
namespace UnityEngine
{
    public class Animator : Behaviour { }
}
