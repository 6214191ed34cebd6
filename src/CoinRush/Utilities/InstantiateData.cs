/*
 * Clones a ScriptableObject at runtime and passes the source's name to SetName on the copy,
 * logging the name first.
 */
using CoinRush.Extensions;
using UnityEngine;

namespace CoinRush.Utilities
{
    public static class InstantiateData
    {
        public static T Perform<T>(this T target)
            where T : ScriptableObject
        {
            Debug.LogFormat("Instantiating::{0}", target.name);
            return Object.Instantiate(target).SetName(target.name);
        }
    }
}
