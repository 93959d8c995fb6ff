using System.IO;
using Assets.Scripts.Shared.Socialization;
using DLC;
using UnityEngine;

/// <summary>
/// Names of scenes, resources and storage files. Prepackaged files ship under StreamingAssets and are copied to the
/// same relative path under persistentDataPath: Packages/&lt;alias&gt;/&lt;name&gt;[_portrait].png and
/// Backgrounds/&lt;name&gt;[_portrait].png.
/// </summary>
public static class URLManager
{
    public static string MENU_SCENE = "menu";
    public static string StartingSetsConfigPath = "Configs/starting_sets";

    public static string ProgressStoragePath { get { return persistent("progress.xml"); } }
    public static string SavedGamesPath { get { return persistent("SavedGames"); } }
    public static string SavedGamesInfoPath { get { return persistent("saved_games.xml"); } }
    public static string ContentStorePath { get { return persistent("content.json"); } }
    public static string SpecialEventsPath { get { return persistent("special_events.xml"); } }
    public static string SpecialOffersPath { get { return persistent("special_offers.xml"); } }

    /// <summary>The content JSON on the server (ContentStoreParser's format).</summary>
    public static string ContentUrl { get { return ServerConst.SERVER_URL + "/content.json"; } }

    public static string GetPathSavesTableRecordsSpecialEvents(int eventId)
    {
        return persistent("special_event_records_" + eventId + ".xml");
    }

    /// <summary>IsPrepackagedPath false: the "file://" URL of the shipped file (read with WWW); true: its copy in storage.</summary>
    public static string GetPrepackagedPicturePath(Picture pic, bool IsLandscape, bool IsPrepackagedPath)
    {
        return prepackaged("Packages/" + pic.Alias + "/" + pic.Name + (IsLandscape ? "" : "_portrait") + ".png", IsPrepackagedPath);
    }

    public static string GetPrepackagedBackgroundPath(Background bg, bool IsLandscape, bool IsPrepackagedPath)
    {
        return prepackaged("Backgrounds/" + bg.Name + (IsLandscape ? "" : "_portrait") + ".png", IsPrepackagedPath);
    }

    /// <summary>Local file of a set's image: Packages/&lt;alias&gt;/&lt;file&gt;.png under persistentDataPath.</summary>
    public static string GetPackageFilePath(string alias, string file)
    {
        return persistent("Packages/" + alias + "/" + file + ".png");
    }

    /// <summary>The same file on the content server.</summary>
    public static string GetExternalPackageFilePath(string alias, string file)
    {
        return ServerConst.SERVER_URL + "/Packages/" + alias + "/" + file + ".png";
    }

    private static string prepackaged(string relative, bool inStorage)
    {
        return inStorage ? persistent(relative) : "file://" + Path.Combine(Application.streamingAssetsPath, relative);
    }

    private static string persistent(string relative)
    {
        return Path.Combine(Application.persistentDataPath, relative);
    }
}
