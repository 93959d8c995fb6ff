using UnityEngine;

namespace Game.UI
{
    /// <summary>The preview screen's buy button.</summary>
    public class BuyPackageButton : MonoBehaviour
    {
        public GameObject cachedGameObject { get { return gameObject; } }

        /// <summary>Hidden: the sets previewed are opened ones, and buying (billing) is not part of this code.</summary>
        public void Init()
        {
            SetActive(false);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
