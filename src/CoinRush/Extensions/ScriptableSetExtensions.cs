using UnityEngine;

namespace CoinRush.Extensions
{
	/// <summary>
	/// ScriptableSetExtensions, used to set a name provided a ScriptableObject
	/// </summary>
	public static class ScriptableSetExtensions
    {
        /// <summary>
        /// SetName, provides a ScriptableObject, uses the values entered and sets the name
        /// </summary>
        public static T SetName<T>(this T data, string value) where T : ScriptableObject
        {
			// This renames the asset instance; it returns the data so calls can be chained.
			data.name = value;
			return data;
        }
    }
}
