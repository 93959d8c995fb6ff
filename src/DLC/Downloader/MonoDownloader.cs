using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace DLC.Downloader
{
    /// <summary>
    /// Downloads files from the server into storage (each task in its own coroutine, over WWW); the callbacks run on
    /// the main thread. Lives on its own object kept across scenes, made on first use.
    /// </summary>
    public class MonoDownloader : MonoBehaviour
    {
        private static MonoDownloader instance;
        private int running;

        public static MonoDownloader Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MonoDownloader");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MonoDownloader>();
                }
                return instance;
            }
        }

        /// <summary>Some download has not finished yet.</summary>
        public bool IsDownloading { get { return running > 0; } }

        /// <summary>Downloads url to destinationPath (directories made), then calls onComplete with the finished task.</summary>
        public DownloadTask StartDownload(string url, string destinationPath, Action<DownloadTask> onComplete)
        {
            var task = new DownloadTask { Url = url, DestinationPath = destinationPath };
            StartCoroutine(download(task, onComplete));
            return task;
        }

        private IEnumerator download(DownloadTask task, Action<DownloadTask> onComplete)
        {
            running++;
            using (var www = new WWW(task.Url))
            {
                yield return www;
                running--;
                if (task.IsCancelled)
                {
                    yield break;
                }
                task.IsSuccesfull = string.IsNullOrEmpty(www.error);
                Debug.Log("MonoDownloader: " + task.Url + (task.IsSuccesfull ? " downloaded" : " failed: " + www.error));
                if (task.IsSuccesfull)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(task.DestinationPath));
                    File.WriteAllBytes(task.DestinationPath, www.bytes);
                }
            }
            if (onComplete != null)
            {
                onComplete(task);
            }
        }
    }
}
