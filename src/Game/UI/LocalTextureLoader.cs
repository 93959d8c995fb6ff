using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game.UI
{
    public static class LocalTextureLoader
    {
        /// <summary>
        /// Loads the image file at path into a new unnamed texture on target (the owner destroys it), then calls
        /// owner.LocalTextureLoaded; a missing or broken file leaves target as it is and the owner not told.
        /// </summary>
        public static void RequestTexture(IHaveTexture owner, string path, UITexture target)
        {
            var texture = new Texture2D(2, 2);
            if (!File.Exists(path) || !texture.LoadImage(File.ReadAllBytes(path)))
            {
                Debug.LogError("LocalTextureLoader: can't load " + path);
                return;
            }
            target.mainTexture = texture;
            owner.LocalTextureLoaded(new List<UITexture> { target });
        }
    }
}
