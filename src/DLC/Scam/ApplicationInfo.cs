namespace DLC.Scam
{
    /// <summary>A promoted application: installing it from its store page pays a reward once.</summary>
    public class ApplicationInfo
    {
        /// <summary>Android package id; the key in Content.ApplicationSections.</summary>
        public string PackageName;
        /// <summary>Sort key and NGUI depth of its tile.</summary>
        public int Priority;
        /// <summary>Resources path of its tile texture.</summary>
        public string TexturePath;
        public string MarketUrl;
        /// <summary>The install reward has been paid.</summary>
        public bool Rewarded { get; set; }

        public ApplicationInfo(string packageName, int priority, string texturePath, string marketUrl)
        {
            PackageName = packageName;
            Priority = priority;
            TexturePath = texturePath;
            MarketUrl = marketUrl;
        }
    }
}
