/*
 * Same pattern for 3D physics, but listeners get the raw Collision or Collider instead of just the
 * other game object, so contact data and the exact collider stay available.
 */
using UnityEngine;
using System;

// Attach this to a game object with a 3D collider and it will be
// sent through one of the five events setup here.  You can have many of these handle the same
// event and the sender yields the gameObject with which it is attached.  If you want more 
// explicit info, you could change the event parms to send back other
// parms like which collider attached or which collider was the other partner in the collision.
public class ColliderTriggerReporter3D : MonoBehaviour
{
	/// <summary>
	/// Empty default delegates let these events be raised with no subscribers.
	/// </summary>
	public static event Action<GameObject, Collision> CollisionEnterEvent = delegate {};
	public static event Action<GameObject, Collision> CollisionExitEvent = delegate {};
	public static event Action<GameObject, Collider> TriggerEnterEvent = delegate {};
	public static event Action<GameObject, Collider> TriggerExitEvent = delegate {};
	public static event Action<GameObject, Collider> TriggerStayEvent = delegate {};
	void OnCollisionEnter(Collision col)
	{
		CollisionEnterEvent(this.gameObject, col);
	}
	void OnCollisionExit(Collision col)
	{
		CollisionExitEvent(this.gameObject, col);
	}

	void OnTriggerExit(Collider col)
	{
		TriggerExitEvent(this.gameObject, col);
	}
	/// <summary>
	/// Enter and Exit fire once per overlap, while Stay fires every physics step that the overlap
	/// lasts.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		TriggerEnterEvent(this.gameObject, col);
	}
	void OnTriggerStay(Collider col)
	{
		TriggerStayEvent(this.gameObject, col);
	}
}
