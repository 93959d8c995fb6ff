/*
 * Shows one picture's cover large under the UI root; showing wires up close and download, and
 * hiding unwires both. Close and Back only pop the screen, while download pops it and then runs
 * the callback given to the constructor.
 */
using System;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>A picture of a set in the store shown large (its cover); the download button closes it and runs onDownload.</summary>
    public class ZoomViewController : ViewControllerBase
    {
        private readonly ZoomView view;
        private readonly Action onDownload;

        public ZoomViewController(Picture picture, Action onDownload) : base(typeof(ZoomViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.ZOOM_VIEW));
            view = viewObject.GetComponent<ZoomView>();
            view.picture.mainTexture = MainPackageBuilder.LoadCover(picture);
            this.onDownload = onDownload;
        }

        public override void PrepareViewBeforeShow()
        {
            UIEventListener.Get(view.btnClose).onClick = go => HandleBackAction();
            UIEventListener.Get(view.btnDownload).onClick = OnDownloadClick;
        }

        public override void PrepareViewBeforeHide()
        {
            // Both handlers are cleared so taps do nothing while the screen is hidden.
            UIEventListener.Get(view.btnClose).onClick = null;
            UIEventListener.Get(view.btnDownload).onClick = null;
        }

        public override void HandleBackAction()
        {
            NavigationController.PopViewController();
        }

        private void OnDownloadClick(GameObject sender)
        {
            // Popping comes before the callback, so any screen onDownload pushes goes on top of
            // the screen below, not above the zoom screen.
            NavigationController.PopViewController();
            onDownload();
        }
    }
}
