using UnityEngine;

namespace CoinRush.Data
{
	/// <summary>
	/// InGameUI, used to spawn and store InGame UI
	/// </summary>
	[System.Serializable]
    public class InGameUI
    {
		public GameObject Level;                //Level screen
		public GameObject LevelCompleted;       //LevelComplete screen
		public GameObject LevelFailed;      //LevelFailed screen

		/// <summary>
		/// Generate, providing a level, completed, failed screen generation
		/// </summary>
		public void Generate()
        {
			// Each field is replaced by its instance, so a second call would instantiate the
			// instances again.
			Level = Load(Level);
			LevelCompleted = Load(LevelCompleted);
			LevelFailed = Load(LevelFailed);
		}

		/// <summary>
		/// Load, providing an game object load using prefabs
		/// </summary>
		private GameObject Load(GameObject target)
		 => target != null ? GameObject.Instantiate(target) : null;
	}
}
