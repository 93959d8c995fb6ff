using System;
using System.IO;
using System.Linq;
using DLC.Downloader;
using DLC.Marshalling;
using UnityEngine;
using Utils.ServerUtils;

namespace DLC
{
    /// <summary>
    /// Keeps the content store in a JSON file under persistentDataPath (ContentStoreParser's format) and fetches
    /// new content from the server.
    /// </summary>
    public class ContentLoader
    {
        public static ContentLoader Instance { get; } = new ContentLoader();

        public static event Action<bool> OnFetchCompleted;

        public static string GetStoragePath()
        {
            return URLManager.ContentStorePath;
        }

        /// <summary>Loads the stored content into Content.Instance; empty when nothing is stored yet.</summary>
        public static void Init()
        {
            string path = GetStoragePath();
            Content.Instance = File.Exists(path) ? ContentStoreParser.Parse(File.ReadAllText(path), new Content()) : new Content();
        }

        public static void Save()
        {
            File.WriteAllText(GetStoragePath(), ContentStoreParser.Write(Content.Instance));
        }

        /// <summary>
        /// The server's content JSON (URLManager.ContentUrl) answers with a Last-Modified date other than the one
        /// kept under SettingsManager.JsonLastDateModified by the last fetch; false when the server doesn't answer.
        /// </summary>
        public static bool IsExpired
        {
            get
            {
                string date = serverDate();
                return date != null && date != SettingsManager.GetString(SettingsManager.JsonLastDateModified);
            }
        }

        /// <summary>
        /// Downloads the server's content JSON and adds its new sets (NOT_DOWNLOADED) to the store; known sets keep
        /// their state. Then saves, remembers the file's date and raises OnFetchCompleted(success): false when offline
        /// or on failure. The callers show the loading view themselves, so showPreloader is not used.
        /// </summary>
        public static void Fetch(bool showPreloader)
        {
            string date = InternetStatus.IsInternetAvailable ? serverDate() : null;
            if (date == null)
            {
                OnFetchCompleted?.Invoke(false);
                return;
            }
            string file = Path.Combine(Application.temporaryCachePath, "content.json");
            MonoDownloader.Instance.StartDownload(URLManager.ContentUrl, file, task =>
            {
                bool success = false;
                try
                {
                    if (task.IsSuccesfull)
                    {
                        Content fetched = ContentStoreParser.Parse(File.ReadAllText(file), new Content());
                        foreach (PictureSet set in fetched.PictureSets.Values.Where(s => Content.GetPictureSet(s.Alias) == null))
                        {
                            Content.Instance.PictureSets[set.Alias] = set;
                            Debug.Log("ContentLoader: new set " + set.Alias);
                        }
                        Save();
                        SettingsManager.SetString(SettingsManager.JsonLastDateModified, date);
                        success = true;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                Debug.Log("ContentLoader: fetch " + (success ? "done" : "failed"));
                OnFetchCompleted?.Invoke(success);
            });
        }

        /// <summary>The content JSON's Last-Modified on the server (UTC, round-trip format), or null.</summary>
        private static string serverDate()
        {
            using (var getter = new DateGetterFromServer(URLManager.ContentUrl))
            {
                return getter.WebResponseSucsess ? getter.LastModifiedFileDate.ToUniversalTime().ToString("o") : null;
            }
        }

        /// <summary>
        /// Downloads every file of the active special event (SpecialEventContent.GetAllPathContent, and the pictures'
        /// portrait copies that PictureSet.FilesFound asks for too), then calls onLoaded if all of them came.
        /// </summary>
        public void LoadAllContentSpecialEvent(Action onLoaded)
        {
            SpecialEventContent contents = ManagerSpecialEvents.Instance.ActiveEvent.Contents;
            var files = contents.GetAllPathContent();
            foreach (Picture p in contents.UsedPictureSet.Pictures)
            {
                files[p.ExternalPortraitTexturePath] = p.PortraitTexturePath;
            }
            int left = files.Count;
            bool success = true;
            foreach (var file in files)
            {
                MonoDownloader.Instance.StartDownload(file.Key, file.Value, task =>
                {
                    success &= task.IsSuccesfull;
                    if (--left == 0 && success) onLoaded();
                });
            }
        }
    }
}
