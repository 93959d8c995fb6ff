using UnityEngine;

namespace TextureLoader
{
    /// <summary>Part of an item that shows a cover; tells whether the item is on screen.</summary>
    public class CoverLoader : MonoBehaviour
    {
        /// <summary>The item is shown (active in the hierarchy).</summary>
        public bool Visible { get { return gameObject.activeInHierarchy; } }
    }
}
