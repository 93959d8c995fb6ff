using System.Collections.Generic;
using System.IO;
using System.Linq;
using SmartLocalization;

namespace DLC
{
    public class PictureSet
    {
        public string Alias;
        /// <summary>Localization key of the set's name.</summary>
        public string NameKey;
        public PictureSetType PictureSetType;
        public List<Picture> Pictures = new List<Picture>();

        /// <summary>Unlocked for play.</summary>
        public bool PackageOpened { get; set; }
        public PictureSetStatus Status { get; set; }

        public int Size { get { return Pictures.Count; } }
        public string TranslatedName { get { return LanguageManager.Instance.GetTextValue(NameKey); } }

        public bool IsMyImages { get { return PictureSetType == PictureSetType.MY_IMAGES; } }
        public bool IsImageOfTheDay { get { return PictureSetType == PictureSetType.IMAGE_OF_THE_DAY; } }
        public bool isSpecialEventPackage { get { return PictureSetType == PictureSetType.SPECIAL_EVENT; } }

        /// <summary>Both orientations of every picture are in storage.</summary>
        public bool FilesFound
        {
            get
            {
                return Pictures.All(p => File.Exists(p.TexturePath) && File.Exists(p.PortraitTexturePath));
            }
        }

        /// <summary>AVAILABLE when the files are found, else NOT_DOWNLOADED.</summary>
        public void UpdateStatus()
        {
            Status = FilesFound ? PictureSetStatus.AVAILABLE : PictureSetStatus.NOT_DOWNLOADED;
        }

        /// <summary>The picture at index when alias is this set's, else null.</summary>
        public Picture GetPictureByAliasAndIndex(string alias, int index)
        {
            return alias == Alias && index >= 0 && index < Size ? Pictures[index] : null;
        }
    }
}
