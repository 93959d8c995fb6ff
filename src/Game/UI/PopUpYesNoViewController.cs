/*
 * Builds the popup from its prefab with a title and message that stay fixed after construction;
 * the button handlers exist only between PrepareViewBeforeShow and PrepareViewBeforeHide.
 */
using System;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// A question with Yes and No. The buttons only raise their events (the caller closes the popup); Back is No.
    /// </summary>
    public class PopUpYesNoViewController : ViewControllerBase
    {
        public event Action onYesClick;
        public event Action onNoClick;

        private readonly PopUpYesNoView view;

        public PopUpYesNoViewController(string title, string message) : base(typeof(PopUpYesNoViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.POP_UP_YES_NO_VIEW));
            view = viewObject.GetComponent<PopUpYesNoView>();
            view.labelTitle.text = title;
            view.labelMessage.text = message;
        }

        public override void PrepareViewBeforeShow()
        {
            base.PrepareViewBeforeShow();
            // The event is read at tap time, so handlers added after showing still run; with none,
            // a tap does nothing.
            UIEventListener.Get(view.btnYes).onClick = go => onYesClick?.Invoke();
            // No and device Back share one path.
            UIEventListener.Get(view.btnNo).onClick = go => HandleBackAction();
        }

        public override void PrepareViewBeforeHide()
        {
            base.PrepareViewBeforeHide();
            UIEventListener.Get(view.btnYes).onClick = null;
            UIEventListener.Get(view.btnNo).onClick = null;
        }

        public override void HandleBackAction()
        {
            // There is no pop fallback, so without an onNoClick handler Back leaves the popup
            // open.
            onNoClick?.Invoke();
        }
    }
}
