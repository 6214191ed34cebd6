/*
 * Spawning through SimplePool and the random offsets that obstacles use to vary each run.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    public static GameObject SpawnObject(GameObject prefab, Transform parent, bool instantiateInWorldSpace = false)
    {
        return SimplePool.Spawn(prefab, parent, instantiateInWorldSpace);
    }

    /// <summary>
    /// Hands every item's object back to the pool and empties the list.
    /// </summary>
    public static void DespawnList<T>(List<T> list) where T : Component
    {
        foreach (var item in list)
        {
            SimplePool.Despawn(item.gameObject);
        }
        list.Clear();
    }

    /// <summary>
    /// A draw in -mod..mod, so 0 gives 0.
    /// </summary>
    public static float RandomMod(float mod)
    {
        return Random.Range(-mod, mod);
    }

    public static Vector3 RandomModVector(Vector3 mod)
    {
        return new Vector3(RandomMod(mod.x), RandomMod(mod.y), RandomMod(mod.z));
    }
}
