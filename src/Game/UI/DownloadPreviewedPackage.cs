using System;
using System.Collections.Generic;
using DLC;
using DLC.Downloader;
using UnityEngine;

namespace Game.UI
{
    /// <summary>Downloads the previewed set's pictures (both orientations), showing "done / all" meanwhile.</summary>
    public class DownloadPreviewedPackage : MonoBehaviour
    {
        /// <summary>The progress, shown while the download runs (the prefab starts it hidden).</summary>
        public UILabel labelProgress;

        /// <summary>Every file is in storage; the set is AVAILABLE and opened.</summary>
        public event Action OnDownloadingFinished;

        private readonly List<DownloadTask> tasks = new List<DownloadTask>();

        /// <summary>The progress is showing.</summary>
        public bool isAnimated { get { return labelProgress.gameObject.activeSelf; } }
        public bool isDownloading { get { return tasks.Count > 0; } }

        public void StopAnimating()
        {
            labelProgress.gameObject.SetActive(false);
        }

        /// <summary>Cancels the files still downloading: they are not written, and OnDownloadingFinished does not fire.</summary>
        public void StopDownloading()
        {
            tasks.ForEach(task => task.Cancel());
            tasks.Clear();
        }

        /// <summary>Scrolls the preview back to its start and downloads every picture of the set; a failed file stops it.</summary>
        public void DonwloadPackage(UIScrollView scrollView, string alias)
        {
            PictureSet set = Content.GetPictureSet(alias);
            SpringPanel.Begin(scrollView.gameObject, Vector3.zero, 13f);
            labelProgress.gameObject.SetActive(true);
            labelProgress.text = "0 / " + set.Size * 2;
            foreach (Picture picture in set.Pictures)
            {
                download(set, picture.ExternalTexturePath, picture.TexturePath);
                download(set, picture.ExternalPortraitTexturePath, picture.PortraitTexturePath);
            }
        }

        private void download(PictureSet set, string url, string path)
        {
            tasks.Add(MonoDownloader.Instance.StartDownload(url, path, task => OnFileDownloaded(set, task)));
        }

        private void OnFileDownloaded(PictureSet set, DownloadTask task)
        {
            if (!task.IsSuccesfull)
            {
                StopDownloading();
                StopAnimating();
                return;
            }
            tasks.Remove(task);
            labelProgress.text = (set.Size * 2 - tasks.Count) + " / " + set.Size * 2;
            if (tasks.Count == 0)
            {
                StopAnimating();
                set.Status = PictureSetStatus.AVAILABLE;
                set.PackageOpened = true;
                ContentLoader.Save();
                OnDownloadingFinished?.Invoke();
            }
        }
    }
}
