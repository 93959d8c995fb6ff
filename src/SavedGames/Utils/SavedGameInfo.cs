namespace SavedGames.Utils
{
    /// <summary>One saved game: which picture, at which difficulty and rotation, and how far it got.</summary>
    public class SavedGameInfo
    {
        public string alias;
        public int index;
        public int difficulty;
        public bool rotation;
        /// <summary>Fraction of the pieces placed (1 = finished).</summary>
        public float progress;
        public bool completed;
    }
}
