// Stand-in for the engine's UI controls (Selectable, Button, Slider, InputField). A Button's click
// runs onClick only while it is active and interactable, as its parent canvas groups allow.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.interactable) return false;
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float _value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
