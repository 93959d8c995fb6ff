using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLC;
using DLC.Downloader;

namespace Assets.Scripts.Resources
{
    /// <summary>Downloads the image-of-the-day pictures' covers and images (both orientations) not yet in storage.</summary>
    public static class IOTDCoversLoader
    {
        private static readonly List<DownloadTask> tasks = new List<DownloadTask>();

        /// <summary>Downloads the set's missing files, then calls onLoaded (at once when none is missing) if every one came.</summary>
        public static void Load(PictureSet set, Action onLoaded)
        {
            Dispose();
            bool success = true;
            var files = new Dictionary<string, string>();
            foreach (Picture picture in set.Pictures)
            {
                files[picture.CoverPath] = picture.ExternalCoverPath;
                files[picture.TexturePath] = picture.ExternalTexturePath;
                files[picture.PortraitTexturePath] = picture.ExternalPortraitTexturePath;
            }
            foreach (var file in files.Where(f => !File.Exists(f.Key)))
            {
                tasks.Add(MonoDownloader.Instance.StartDownload(file.Value, file.Key, task =>
                {
                    tasks.Remove(task);
                    success &= task.IsSuccesfull;
                    if (tasks.Count == 0 && success) onLoaded();
                }));
            }
            if (tasks.Count == 0) onLoaded();
        }

        /// <summary>Stops loading: the files still downloading are not written and onLoaded is not called.</summary>
        public static void Dispose()
        {
            tasks.ForEach(task => task.Cancel());
            tasks.Clear();
        }
    }
}
