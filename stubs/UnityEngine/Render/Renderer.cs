// Stand-in for the engine's Renderer and MeshRenderer: the material slot. Reading
// `material` gives the renderer its own copy of a shared material the first time, as the engine does.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        public Material sharedMaterial { get => _material; set => _material = value; }

        public Material material
        {
            get
            {
                if (_material != null && _material.owner != this)
                    _material = new Material(_material) { name = _material.name + " (Instance)", owner = this };
                return _material;
            }
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer { }
}
