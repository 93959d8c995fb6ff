using System.IO;
using DLC;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// Saved boards of unfinished games: files under URLManager.SavedGamesPath named
    /// "alias_index_mode_rotation" (any extension), e.g. "PokemonArts_3_4_False.xml".
    /// </summary>
    public static class SaveGameManager
    {
        /// <summary>
        /// A new game starts from an empty board: the saved board of the GameState picture and mode
        /// with this rotation is deleted.
        /// </summary>
        public static void Reset(bool rotation)
        {
            if (!Directory.Exists(URLManager.SavedGamesPath))
            {
                return;
            }

            var name = GameState.PictureSetAlias + "_" + GameState.GetIndex() + "_" + GameState.Mode + "_" + rotation;
            foreach (var file in Directory.GetFiles(URLManager.SavedGamesPath, name + ".*"))
            {
                File.Delete(file);
            }
        }
    }
}
