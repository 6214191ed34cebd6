/*
 * Republishes this object's 2D physics callbacks as static events, passing this object and the
 * other object, so one listener hears contacts from every reporter in the scene.
 */
using UnityEngine;
using System;

// Attach this to a game object with a 2D collider and it will be
// sent through one of the five events setup here.  You can have many of these handle the same
// event and the sender yields the gameObject with which it is attached.  If you want more 
// explicit info, you could change the event parms to send back other
// parms like which collider attached or which collider was the other partner in the collision.
public class ColliderTriggerReporter2D : MonoBehaviour
{
	/// <summary>
	/// Each event starts with an empty delegate so it can be raised with no subscribers; static
	/// events keep their subscribers referenced until they unsubscribe.
	/// </summary>
	public static event Action<GameObject, GameObject> CollisionEnterEvent = delegate {};
	public static event Action<GameObject, GameObject> CollisionExitEvent = delegate {};
	public static event Action<GameObject, GameObject> TriggerEnterEvent = delegate {};
	public static event Action<GameObject, GameObject> TriggerExitEvent = delegate {};
	public static event Action<GameObject, GameObject> TriggerStayEvent = delegate {};
	void OnCollisionEnter2D(Collision2D col)
	{
		// The partner comes from col.collider, the other object's collider rather than this one's.
		CollisionEnterEvent(this.gameObject, col.collider.gameObject);
	}
	void OnCollisionExit2D(Collision2D col)
	{
		CollisionExitEvent(this.gameObject, col.collider.gameObject);
	}

	void OnTriggerExit2D(Collider2D col)
	{
		TriggerExitEvent(this.gameObject, col.gameObject);
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		TriggerEnterEvent(this.gameObject, col.gameObject);
	}
	void OnTriggerStay2D(Collider2D col)
	{
		// Fires every physics step while the overlap lasts, so listeners run repeatedly.
		TriggerStayEvent(this.gameObject, col.gameObject);
	}
}
