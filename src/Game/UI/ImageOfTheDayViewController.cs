/*
 * Finds the set flagged IsImageOfTheDay once, at construction, and shows its pictures through the
 * view's MainPackageBuilder after IOTDCoversLoader has its covers. With no such set,
 * OnViewConstructed hides the loading view and builds nothing, and ShowView leaves GameState
 * unchanged. The back button's handler exists only between PrepareViewBeforeShow and
 * PrepareViewBeforeHide.
 */
using System.Linq;
using Assets.Scripts.Resources;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The image-of-the-day screen: the content's IMAGE_OF_THE_DAY set, downloaded when missing, shown as the menu
    /// shows pictures. Back returns to the menu.
    /// </summary>
    public class ImageOfTheDayViewController : ViewControllerBase
    {
        private readonly ImageOfTheDayView view;
        private readonly PictureSet set;

        public ImageOfTheDayViewController() : base(typeof(ImageOfTheDayViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.IMAGE_OG_THE_DAY_PLAY_PACKAGE_VIEW));
            view = viewObject.GetComponent<ImageOfTheDayView>();
            // FirstOrDefault gives null when no set is flagged; if several are flagged, the first
            // in the dictionary's enumeration order wins.
            set = Content.Instance.PictureSets.Values.FirstOrDefault(s => s.IsImageOfTheDay);
        }

        public override void OnViewConstructed()
        {
            // Loads the item prefab that ReplacePictureSet needs in the loader's callback.
            view.builder.Init();
            if (set == null)
            {
                Debug.Log("ImageOfTheDay: no such set in the content");
                UIManager.HideLoadingView();
                return;
            }
            // The builder is filled only in the loader's callback; the loading view is then shown
            // while downloads run.
            IOTDCoversLoader.Load(set, () => view.builder.ReplacePictureSet(set));
            UIManager.ShowLoadingWhileMonoDownloading(20f);
        }

        public override void PrepareViewBeforeShow()
        {
            UIEventListener.Get(view.btnBack).onClick = go => HandleBackAction();
        }

        /// <summary>A game started here is recorded under the image-of-the-day set (GameManager.TriggerMenu comes back to this view).</summary>
        public override void ShowView()
        {
            base.ShowView();
            if (set != null)
            {
                GameState.PictureSetAlias = set.Alias;
            }
        }

        public override void PrepareViewBeforeHide()
        {
            UIEventListener.Get(view.btnBack).onClick = null;
        }

        public override void HandleBackAction()
        {
            NavigationController.PopViewController();
        }

        public override void DisposeView()
        {
            // Disposes the covers loader, then the builder's coroutines and items, then the base
            // view.
            IOTDCoversLoader.Dispose();
            view.builder.Dispose();
            base.DisposeView();
        }
    }
}
