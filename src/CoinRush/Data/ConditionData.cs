/*
 * A skin's unlock condition: the text shown on locked cards and the condition screen, and the
 * level (an index as LevelListData.HighestCompleted counts) whose completion unlocks the skin.
 */
namespace CoinRush.Data
{
    [System.Serializable]
    public class ConditionData
    {
        public string description;
        public int level;

        public bool DidComplete
        {
            get { return GamePrefs.GetHighestCompletedLevel() >= level; }
        }
    }
}
