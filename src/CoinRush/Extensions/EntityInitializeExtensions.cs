using UnityEngine;
using CoinRush.Components;

namespace CoinRush.Extensions
{
	/// <summary>
	/// EntityInitializeExtensions, used for initializing entities
	/// </summary>
	public static class EntityInitializeExtensions
    {
        /// <summary>
        /// InitializeAll, works using GameObjects, used to initialize the game
        /// </summary>
        public static GameObject InitializeAll(this GameObject entity)
        {
			// This includes inactive children, and each one is initialised in hierarchy order.
			var initializables = entity.GetComponentsInChildren<IInitializable>();
			foreach(var init in initializables)
            {
				init.Initialize();
            }
			return entity;
		}
	}
}
