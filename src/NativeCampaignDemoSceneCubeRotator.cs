/*
 * Spins its object around the world Y axis every frame.
 */
using UnityEngine;

public class NativeCampaignDemoSceneCubeRotator : MonoBehaviour {

	public float speed = 2f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Multiplying by deltaTime makes speed degrees per second whatever the frame rate. The
		// default of 2 takes 180 seconds per full turn.
		transform.Rotate (0f, UnityEngine.Time.deltaTime * speed, 0f, Space.World);
	}
}
