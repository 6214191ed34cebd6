using UnityEngine;

namespace CoinRush.Data
{
	/// <summary>
	/// ColorSchemeData, used to alter the level color
	/// </summary>
	[CreateAssetMenu(fileName = "ColorScheme.asset", menuName = "[Coin Rush]/Color Scheme")]
    public class ColorSchemeData : ScriptableObject
    {
		//Material used for the Object on the Floor
		public Material ObstacleMaterial;		
		//Material used for the Floor
		public Material FloorMaterial;
		//Color used for the Fog
		public Color FogColor;
		//Color used for the Background
		public Color BackgroundColor;
	}
}
