/*
 * Clones a GameObject and passes the source name to SetName on the copy. AndGet then returns
 * component T from the new root object, which is null if that object has none.
 */
using HyperCasual.Extensions;
using UnityEngine;

namespace CoinRush.Utilities.GameUtilities
{
    public static class InstantiateEntity
    {
        public static T AndGet<T>(GameObject target)
            where T : Component
            => Perform(target).GetComponent<T>();

        public static GameObject Perform(GameObject target)
        {
            Debug.LogFormat("Instantiating::{0}", target.name);
            return Object.Instantiate(target).SetName(target.name);
        }
    }
}
