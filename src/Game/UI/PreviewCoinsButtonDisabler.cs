using UnityEngine;

namespace Game.UI
{
    /// <summary>The preview screen's coins button (its object's UIButton), disabled while a set downloads.</summary>
    public class PreviewCoinsButtonDisabler : MonoBehaviour
    {
        public GameObject cachedGameObject { get { return gameObject; } }

        public void Init()
        {
            GetComponent<UIButton>().isEnabled = true;
        }

        public void DisableButton()
        {
            GetComponent<UIButton>().isEnabled = false;
        }
    }
}
