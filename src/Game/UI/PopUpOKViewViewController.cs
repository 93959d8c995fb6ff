using System;
using Assets.Scripts.Shared.Engine.UI;
using SmartLocalization;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// A message with one button. The button (and Back) runs onOk, which then closes the popup itself; without
    /// onOk the popup closes.
    /// </summary>
    public class PopUpOKViewViewController : ViewControllerBase
    {
        private readonly PopUpOkView view;
        private readonly Action onOk;

        /// <param name="buttonText">The button's caption, used when customButtonText is true (else the localized "OK").</param>
        public PopUpOKViewViewController(string title, string message, Action onOk = null, string buttonText = null, bool customButtonText = false)
            : base(typeof(PopUpOKViewViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.POP_UP_OK_VIEW));
            view = viewObject.GetComponent<PopUpOkView>();
            view.labelTitle.text = title;
            view.labelMessage.text = message;
            view.labelOk.text = customButtonText ? buttonText : LanguageManager.Instance.GetTextValue("PopUp.Ok_Key");
            this.onOk = onOk;
        }

        public override void PrepareViewBeforeShow()
        {
            base.PrepareViewBeforeShow();
            UIEventListener.Get(view.btnOk).onClick = go => HandleBackAction();
        }

        public override void PrepareViewBeforeHide()
        {
            base.PrepareViewBeforeHide();
            UIEventListener.Get(view.btnOk).onClick = null;
        }

        public override void HandleBackAction()
        {
            if (onOk != null)
            {
                onOk();
            }
            else
            {
                NavigationController.PopViewController();
            }
        }
    }
}
