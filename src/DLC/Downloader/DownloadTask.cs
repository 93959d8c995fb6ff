namespace DLC.Downloader
{
    /// <summary>One download of MonoDownloader.</summary>
    public class DownloadTask
    {
        public string Url;
        public string DestinationPath;
        /// <summary>The file was downloaded and written.</summary>
        public bool IsSuccesfull;
        /// <summary>Set by Cancel: the file is not written and the callback not called.</summary>
        public bool IsCancelled { get; private set; }

        public void Cancel()
        {
            IsCancelled = true;
        }
    }
}
