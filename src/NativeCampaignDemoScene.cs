/*
 * Holds private canvas and input field references but has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeCampaignDemoScene : MonoBehaviour
{

	private GameObject _canvas;				
	private InputField _showLocNameInputField;
}
