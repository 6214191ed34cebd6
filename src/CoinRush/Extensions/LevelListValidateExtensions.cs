using System.Collections.Generic;
using UnityEngine;
using CoinRush.Data;
using HyperCasual.Extensions;

namespace CoinRush.Extensions
{
	/// <summary>
	/// LevelListValidateExtensions, used to validate if a level is valid
	/// </summary>
    public static class LevelListValidateExtensions
    {
        /// <summary>
        /// Validate, verifies if data is in the List
        /// </summary>
        public static LevelListData Validate(this LevelListData data)
        {
            // Throws rather than returning null, so every caller gets a usable list.
            if (data == null)
                throw new System.NullReferenceException("given level list is null"); 

            if (data.Levels.IsNullOrEmpty())
                throw new System.NullReferenceException(string.Format("no levels are set in given level list::{0}", data.name));
            return data;
        }
    }
}
