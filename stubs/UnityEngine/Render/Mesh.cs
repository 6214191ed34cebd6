// Stand-in for the engine's Mesh and MeshFilter: a named mesh and the filter's slot for it.
namespace UnityEngine
{
    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
