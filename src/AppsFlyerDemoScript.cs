/*
 * Empty component: adding it to a GameObject adds no behavior.
 */
using UnityEngine;

public class AppsFlyerDemoScript : MonoBehaviour
{	
}
