/*
 * Watches the special event that was active at Init. In the first LateUpdate after that event
 * stops being active, it saves the events and calls the hide callback with false.
 */
using DLC;
using System;
using UnityEngine;

namespace Game.UI
{
    public class SpecialEventTimeControl : MonoBehaviour
    {
        private TimeSpan _timeSpam;
        private SpecialEvent _event;

        private bool IsTimerActive;
        public Action<bool> HideBtn;

        public void Init(Action<bool> hideBtn)
        {
            HideBtn = hideBtn;
            IsTimerActive = ManagerSpecialEvents.Instance.ActiveEvent != null && ManagerSpecialEvents.Instance.ActiveEvent.IsActive;
            if (IsTimerActive)
            {
                _event = ManagerSpecialEvents.Instance.ActiveEvent;
            }
        }

        void LateUpdate()
        {
            if (IsTimerActive && !_event.IsActive)
            {
                // Clearing the flag first makes the save and the callback happen once. With no
                // active event at Init, nothing ever fires.
                IsTimerActive = false;
                ManagerSpecialEvents.Instance.SaveInXML();
                if(HideBtn != null)
                {
                    HideBtn(false);
                }
            }
        }

        public void Dispose()
        {
            HideBtn = null;
        }
    }
}
