using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DLC;

namespace SavedGames.Utils
{
    /// <summary>The list of saved games (URLManager.SavedGamesInfoPath, XML: ArrayOfSavedGameInfo).</summary>
    public static class SavedGamesLoader
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<SavedGameInfo>));

        public static List<SavedGameInfo> Games { get; private set; } = new List<SavedGameInfo>();

        /// <summary>Reads the list from storage; empty when there is no file.</summary>
        public static void Load()
        {
            string path = URLManager.SavedGamesInfoPath;
            Games = new List<SavedGameInfo>();
            if (File.Exists(path))
            {
                using (Stream stream = new FileStream(path, FileMode.Open))
                {
                    Games = (List<SavedGameInfo>)serializer.Deserialize(stream);
                }
            }
        }

        /// <summary>The saved game of that picture at that difficulty and rotation, or null.</summary>
        public static SavedGameInfo Find(Picture pic, int difficulty, bool rotation)
        {
            return Games.Find(g => g.alias == pic.Alias && g.index == pic.IndexInPictureSet && g.difficulty == difficulty && g.rotation == rotation);
        }
    }
}
