/*
 * Holds the asset side of a special event: the package id that selects a picture set, the paths
 * for the character, tutorial map and button art, and the index of the picture being played. The
 * picture set is looked up through Content.GetPictureSet on every access rather than stored.
 * Setting CurrentPicture past the set's end clamps it to the last picture and clears
 * IsExistAvailablePicture, which SpecialEvent.UpdateStateEvent reads as the event being finished.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SimpleJSON;

namespace DLC
{
    public class SpecialEventContent
    {
        public string PackageId;
        public string PathCharacter;
        public string PathTutorialMap;
        public string PathBtnSpecialEvent;
        private int _currentPicture;
        /// <summary>
        /// Only the CurrentPicture setter changes this flag, and only from true to false.
        /// </summary>
        public bool IsExistAvailablePicture = true; 

        public SpecialEventContent()
        {
        }

        public SpecialEventContent(JSONNode node)
        {
            PackageId = node["package_id"];
            PathCharacter = node["path_character"];
            PathTutorialMap = node["path_map_tutorial"];
            PathBtnSpecialEvent = node["path_btn_special_event"];
        }

        /// <summary>
        /// Leaves the current picture index and IsExistAvailablePicture as they are.
        /// </summary>
        public void UpdatePath(SpecialEventContent content)
        {
            PackageId = content.PackageId;
            PathCharacter = content.PathCharacter;
            PathTutorialMap = content.PathTutorialMap;
            PathBtnSpecialEvent = content.PathBtnSpecialEvent;
        }
        
        /// <summary>
        /// Maps each picture's external path to its local path for the cover and for the texture.
        /// The map is empty when the set is not found, and two equal external paths would make
        /// Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, string> GetAllPathContent()
        {
            Dictionary<string, string> paths = new Dictionary<string, string>();

            PictureSet pictureSet = UsedPictureSet;
            if (pictureSet != null)
            {
                foreach (Picture img in pictureSet.Pictures)
                {
                    paths.Add(img.ExternalCoverPath, img.CoverPath);
                    paths.Add(img.ExternalTexturePath, img.TexturePath);
                }
            }
            return paths;
        }

        public bool IsAllFilesFound()
        {
            PictureSet pictureSet = UsedPictureSet;
            return pictureSet != null && pictureSet.FilesFound;
        }

        public PictureSet UsedPictureSet
        {
            get
            {
                return Content.GetPictureSet(PackageId);
            }
        }
        
        public Picture GetCurrentPicture
        {
            // Needs the picture set to resolve.
            get { return UsedPictureSet.Pictures[CurrentPicture]; }
        }

        [XmlAttribute]
        public int CurrentPicture
        {
            get
            {
                return _currentPicture;
            }
            set
            {
                // With no resolvable set, any value is stored unchecked, for example when XML
                // loading restores the attribute before the package is present. With a Size of 5,
                // setting 5 stores 4 and clears the flag.
                if (UsedPictureSet != null)
                {
                    if (value < UsedPictureSet.Size)
                    {
                        _currentPicture = value;
                    }
                    else
                    {
                        IsExistAvailablePicture = false;
                        _currentPicture = UsedPictureSet.Size-1;
                    }
                }
                else
                {
                    _currentPicture = value;
                }
            }
        }

    }
}
