namespace DLC
{
    /// <summary>One picture of a set; its files are named after Name under the set's folder.</summary>
    public class Picture
    {
        public string Alias;
        public string Name;
        public int IndexInPictureSet;

        /// <summary>The cover must be downloaded again; cleared once it is.</summary>
        public bool UpdateCover { get; set; }

        public Picture(string alias, string name, int index)
        {
            Alias = alias;
            Name = name;
            IndexInPictureSet = index;
        }

        public string TexturePath { get { return URLManager.GetPackageFilePath(Alias, Name); } }
        public string CoverPath { get { return URLManager.GetPackageFilePath(Alias, "Covers/" + Name); } }
        public string ExternalTexturePath { get { return URLManager.GetExternalPackageFilePath(Alias, Name); } }
        public string ExternalCoverPath { get { return URLManager.GetExternalPackageFilePath(Alias, "Covers/" + Name); } }
        /// <summary>The image's portrait copy, in storage and on the server.</summary>
        public string PortraitTexturePath { get { return URLManager.GetPackageFilePath(Alias, Name + "_portrait"); } }
        public string ExternalPortraitTexturePath { get { return URLManager.GetExternalPackageFilePath(Alias, Name + "_portrait"); } }
    }
}
