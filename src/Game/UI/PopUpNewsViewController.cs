/*
 * Builds the news popup from its prefab. The close button's handler is attached in
 * PrepareViewBeforeShow and cleared in PrepareViewBeforeHide, so taps while hidden do nothing.
 */
using System;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>The news; the close button and Back run onClose (which closes the popup).</summary>
    public class PopUpNewsViewController : ViewControllerBase
    {
        private readonly PopUpNewsView view;
        private readonly Action onClose;

        public PopUpNewsViewController(Action onClose) : base(typeof(PopUpNewsViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.POP_UP_NEWS));
            view = viewObject.GetComponent<PopUpNewsView>();
            this.onClose = onClose;
        }

        public override void PrepareViewBeforeShow()
        {
            base.PrepareViewBeforeShow();
            UIEventListener.Get(view.btnClose).onClick = go => HandleBackAction();
        }

        public override void PrepareViewBeforeHide()
        {
            base.PrepareViewBeforeHide();
            UIEventListener.Get(view.btnClose).onClick = null;
        }

        public override void HandleBackAction()
        {
            // The popup never pops itself, so onClose must close it; a null onClose throws here.
            onClose();
        }
    }
}
