/*
 * Shows exactly one of two objects, onObject while isOn is true and offObject otherwise; Toggle
 * flips the flag and applies it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;
    public bool isOn;

    void Awake()
    {
        onObject.SetActive(isOn);
        offObject.SetActive(!isOn);
    }

    public void Toggle()
    {
        isOn = !isOn;
        UpdateObjects();
    }

    public void UpdateObjects()
    {
        onObject.SetActive(isOn);
        offObject.SetActive(!isOn);
    }
}
