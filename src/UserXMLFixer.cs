using System.IO;
using System.Linq;
using DLC;
using UnityEngine;

/// <summary>One-time clean-ups of what earlier versions left in storage (ImagesSaver runs each once per install).</summary>
public static class UserXMLFixer
{
    /// <summary>Drops from the content store the sets marked AVAILABLE whose files are gone; a prepackaged one is copied again at boot.</summary>
    public static void ClearBadPackagesFromXml()
    {
        ContentLoader.Init();
        var bad = Content.Instance.PictureSets.Values.Where(s => s.Status == PictureSetStatus.AVAILABLE && !s.FilesFound).ToList();
        if (bad.Count == 0) return;
        foreach (var set in bad)
        {
            Content.Instance.PictureSets.Remove(set.Alias);
        }
        ContentLoader.Save();
    }

    /// <summary>Deletes the music folder older versions kept under persistentDataPath.</summary>
    public static void DeleteOldMusic()
    {
        string path = Path.Combine(Application.persistentDataPath, "Music");
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
