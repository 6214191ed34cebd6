/*
 * Scatters randomly chosen prefabs inside the box given by the Bounds transform's scale, giving
 * each one a random scale. Each position is retried until it clears every thing already placed.
 * Generate makes MaxThings attempts, so fewer things may result. Clear destroys all placed things
 * at once and empties ThingList. Overlap is decided by Thing.IsThingInBounds with ThingBoundSize.
 */
using System.Collections.Generic;
using HyperCasual.Core.Data;
using UnityEngine;

public class Disperser : MonoBehaviour {

    public Transform Bounds;
    public List<GameObject> ThingPrefabList = new List<GameObject>();
    public List<Thing> ThingList = new List<Thing>();
    public Vector3 ThingBoundSize = new Vector3(5, 5, 5);
    public int Tries = 20;
    public int MaxThings = 100;
    public Vector3 RandomSizer = new Vector3(0.25f, 0.25f, 0.25f);
    private bool Generated = false;

    public void Generate()
    {
        Generated = true;
        for(int i = 0; i < MaxThings; ++i)
        {
            AddThing();
        }
    }

    public void Clear()
    {
        foreach(Thing thing in ThingList)
        {
            if (thing != null)
                DestroyImmediate(thing.gameObject);
        }
        ThingList.Clear();
    }

    private void AddThing()
    {
        // The instance is spawned before any placement is tried and is destroyed if every try
        // fails. The int form of Random.Range excludes Count, so every prefab can be chosen, and
        // an empty prefab list throws.
        Thing newThing = Utils.SpawnObject(ThingPrefabList[Random.Range(0, ThingPrefabList.Count)], transform, true).GetComponent<Thing>();
        for(int i = 0; i < Tries; ++i)
        {
            // Each try draws a new scale factor, so the allowed range changes from one try to the
            // next.
            Vector3 randMod = Vector3.one + Utils.RandomModVector(RandomSizer);
            float X = 0;
            // Each axis keeps the thing inside Bounds. For example, with a Bounds scale of 10, a
            // thing scale of 2 and a factor of 1, Interval is given -4 to 4. If the scaled thing
            // is at least as large as Bounds, that axis stays at 0.
            if (Bounds.localScale.x > (newThing.Bounds.localScale.x * randMod.x))
                X = new Interval(((-Bounds.localScale.x * 0.5f) + (newThing.Bounds.localScale.x * 0.5f * randMod.x)), ((Bounds.localScale.x * 0.5f) - (newThing.Bounds.localScale.x * 0.5f * randMod.x))).GetRandom();
            float Y = 0;
            if (Bounds.localScale.y > (newThing.Bounds.localScale.y * randMod.y))
                Y = new Interval(((-Bounds.localScale.y * 0.5f) + (newThing.Bounds.localScale.y * 0.5f * randMod.y)), ((Bounds.localScale.y * 0.5f) - (newThing.Bounds.localScale.y * 0.5f * randMod.y))).GetRandom();
            float Z = 0;
            if (Bounds.localScale.z > (newThing.Bounds.localScale.z * randMod.z))
                Z = new Interval(((-Bounds.localScale.z * 0.5f) + (newThing.Bounds.localScale.z * 0.5f * randMod.z)), ((Bounds.localScale.z * 0.5f) - (newThing.Bounds.localScale.z * 0.5f * randMod.z))).GetRandom();
            // The offset is added to this object's position, so the box is centred here and not on
            // Bounds' own position.
            Vector3 randPos = transform.position + new Vector3(X,Y,Z);
            newThing.transform.localScale = randMod;
            newThing.transform.position = randPos;
            // IsPosInBounds returns true when the candidate overlaps an existing thing, so a
            // placement is kept only when it returns false.
            if (!IsPosInBounds(newThing))
            {
                ThingList.Add(newThing);

                newThing.transform.position = randPos;
                return;
            }
        }
        DestroyImmediate(newThing.gameObject);
    }

    /// <summary>
    /// The candidate is not yet in ThingList during the check, so it is never compared with itself.
    /// The first overlap found ends the search.
    /// </summary>
    public bool IsPosInBounds(Thing newThing)
    {
        foreach (Thing thing in ThingList)
        {
            if (thing.IsThingInBounds(newThing, ThingBoundSize))
                return true;
        }
        return false;
    }
}
