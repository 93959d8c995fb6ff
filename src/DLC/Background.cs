/*
 * Holds a background's name and checks that its landscape and portrait prepackaged files both
 * exist.
 */
using System.IO;

namespace DLC
{
    public class Background
    {
        public string Name;

        public Background(string name)
        {
            Name = name;
        }

        /// <summary>Both orientations are in storage.</summary>
        public bool isBackgroundAvailable
        {
            get
            {
                // The portrait file is checked only when the landscape one exists, and either file
                // missing gives false.
                return File.Exists(URLManager.GetPrepackagedBackgroundPath(this, IsLandscape: true, IsPrepackagedPath: true))
                    && File.Exists(URLManager.GetPrepackagedBackgroundPath(this, IsLandscape: false, IsPrepackagedPath: true));
            }
        }
    }
}
