using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The loading screen with its progress bar: the boot scene's, and the one shown while the game scene loads.
    /// </summary>
    public class LoadingView : MonoBehaviour
    {
        public UIProgressBar progressBar;
        public UILabel labelProgress;

        public void Init()
        {
            SetProgress(0f);
        }

        /// <summary>Shows progress (0..1) as the bar and a percentage; each new percentage is logged.</summary>
        public void SetProgress(float progress)
        {
            string text = Mathf.RoundToInt(progress * 100f) + "%";
            if (text != labelProgress.text)
            {
                Debug.Log("Loading " + text);
            }
            progressBar.value = progress;
            labelProgress.text = text;
        }
    }
}
