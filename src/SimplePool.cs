/*
 * Reuses spawned copies of prefabs. Despawn deactivates a copy and keeps it for its prefab; Spawn
 * reactivates a kept copy (so its OnEnable resets it) before it instantiates a new one. Kept
 * copies destroyed meanwhile (with their parent, say) are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
    static readonly Dictionary<GameObject, Stack<GameObject>> freeCopies = new Dictionary<GameObject, Stack<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab, Transform parent, bool instantiateInWorldSpace = false)
    {
        Stack<GameObject> free;
        if (freeCopies.TryGetValue(prefab, out free))
        {
            while (free.Count > 0)
            {
                var copy = free.Pop();
                if (copy == null)
                {
                    prefabOfCopy.Remove(copy);
                    continue;
                }
                copy.transform.SetParent(parent, instantiateInWorldSpace);
                copy.SetActive(true);
                return copy;
            }
        }

        // Named as its prefab, so a revive can find the segment it stopped in by name.
        var created = Object.Instantiate(prefab, parent, instantiateInWorldSpace);
        created.name = prefab.name;
        prefabOfCopy[created] = prefab;
        return created;
    }

    public static void Despawn(GameObject copy)
    {
        var prefab = prefabOfCopy[copy];
        copy.SetActive(false);
        Stack<GameObject> free;
        if (!freeCopies.TryGetValue(prefab, out free))
        {
            free = new Stack<GameObject>();
            freeCopies[prefab] = free;
        }
        free.Push(copy);
    }
}
