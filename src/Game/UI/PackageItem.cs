using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>One picture set in the menu's strip: its first cover, its name and its state sprite.</summary>
    public class PackageItem : MonoBehaviour
    {
        public PictureSet PictureSet;
        public UITexture cover;
        public UILabel labelName;
        /// <summary>"package_current", "package_locked" (not opened) or "package_normal".</summary>
        public UISprite state;
    }
}
