/*
 * Shows an info panel with a given text. Showing slides the panel sideways by its own width, and
 * when the slide ends the scale tween plays to reveal the message. Close, overlay, start and back
 * all lead to HandleBackAction, which runs the optional callback if one was given and otherwise
 * pops this view. DisposeView removes the slide's finish callbacks and drops the callback.
 */
using System;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    public class CharacterInfoViewController : ViewControllerBase
    {
        private CharacterInfoView _characterInfoView;
        private Action             _touchOverlay;
        private string             _infoText;

        public CharacterInfoViewController(string infoText, Action touchOvelay = null) : base(typeof (CharacterInfoViewController))
        {            
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.CHARACTER_VIEW_INFO));
			_touchOverlay = touchOvelay;
            _infoText = infoText;
            _characterInfoView = viewObject.GetComponent<CharacterInfoView>();
        }

        public override void HandleBackAction()
        {
            // A supplied callback replaces the pop entirely, so the caller then decides whether
            // and how the view closes.
            if (_touchOverlay != null)
                _touchOverlay();      
            else            
                NavigationController.PopViewController();            
        }

        public override void PrepareViewBeforeShow()
        {
            base.PrepareViewBeforeShow();
            UIEventListener.Get(_characterInfoView.btnClose).onClick  = OnBtnCloseClick;
            UIEventListener.Get(_characterInfoView.btnOverlay).onClick = OnBtnCloseClick;
            UIEventListener.Get(_characterInfoView.btnStart).onClick = OnBtnCloseClick;
            _characterInfoView.tweenPosition.AddOnFinished(new EventDelegate(showMessage));
            // The pattern "\\n" matches a literal backslash followed by n, so stored text with
            // those two characters between A and B shows as two lines.
            _characterInfoView.labelInfo.text = _infoText.Replace("\\n", Environment.NewLine);
        }

        public override void PrepareViewBeforeHide()
        {
            base.PrepareViewBeforeHide();
            UIEventListener.Get(_characterInfoView.btnClose).onClick = null;
            UIEventListener.Get(_characterInfoView.btnOverlay).onClick = null;
            UIEventListener.Get(_characterInfoView.btnStart).onClick = null;
        }

        public override void ShowView()
        {
            base.ShowView();            
            // The slide target is the widget width along x, so a width of 400 gives (400, 0, 0).
            // Resetting tweenFactor to 0 restarts the slide from its beginning.
            _characterInfoView.tweenPosition.to             = Vector3.right * _characterInfoView.tweenPosition.gameObject.GetComponent<UIWidget>().width;
            _characterInfoView.tweenPosition.tweenFactor    = 0;
            _characterInfoView.tweenPosition.PlayForward(); 
        }

        public override void DisposeView()
        {
            base.DisposeView();
            _characterInfoView.tweenPosition.onFinished.Clear();
            _touchOverlay = null;
        }

        private void showMessage()
        {            
            // Restarting from factor 0 makes the message grow in afresh after every slide.
            _characterInfoView.tweenScale.tweenFactor  = 0;            
            _characterInfoView.tweenScale.PlayForward();          
        }

        void OnBtnCloseClick(GameObject sender)
        {
            HandleBackAction();
        }
    }
}
