using System;
using UnityEngine;

namespace Game.UI
{
    /// <summary>The time left until the special offer ends, counted down in its label (hh:mm:ss).</summary>
    public class SpecialOfferTimer : MonoBehaviour
    {
        public UILabel labelTime;
        private DateTime endShow;

        public void Activate(DateTime endShow)
        {
            this.endShow = endShow;
            gameObject.SetActive(true);
            Update();
        }

        void Update()
        {
            TimeSpan left = endShow - DateTime.Now;
            labelTime.text = left <= TimeSpan.Zero ? "00:00:00" : string.Format("{0:00}:{1:mm}:{1:ss}", (int)left.TotalHours, left);
        }
    }
}
