// Stand-in for the engine's CanvasGroup: the interaction switches for the UI beneath it.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
