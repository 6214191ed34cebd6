using UnityEngine;

namespace CoinRush.Data
{
	/// <summary>
	/// CommonSegmentData, provides a list of common segments
	/// </summary>
	[CreateAssetMenu(fileName = "CommonSegments.asset", menuName = "[Coin Rush]/Common Segments", order = -10)]
    public class CommonSegmentData : ScriptableObject
    {
		//Represents the Coin starting position
		public Vector3 CoinStartPosition;
		//Represents the objects to start a new run
		public GameObject StartNewRun;
		//Represents the objects to stay in the current run
		public GameObject StartContinueRun;
		//Represents the objects to end the level
		public GameObject End;
		//Represents the objects given to revive on a Coin death
		public GameObject Revive;
	}
}
