/*
 * Builds the special offer popup under the UI root and fills it in the constructor with the
 * localized title and a countdown that starts before the popup is shown. Showing attaches the
 * close button and hiding detaches it.
 */
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using SmartLocalization;
using UnityEngine;

namespace Game.UI
{
    /// <summary>Widgets of the special offer popup.</summary>
    public class SpecialOfferView : ViewBase
    {
        public GameObject btnClose;
        public UILabel labelTitle;
        public SpecialOfferTimer timer;
    }

    /// <summary>The popup of a special offer: its title and the time left; close and Back pop it.</summary>
    public class SpecialOfferViewController : ViewControllerBase
    {
        private readonly SpecialOfferView view;

        public SpecialOfferViewController(SpecialOffer offer) : base(typeof(SpecialOfferViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SPECIAL_OFFER_VIEW));
            view = viewObject.GetComponent<SpecialOfferView>();
            // The offer carries a localization key, so the title follows the current language.
            view.labelTitle.text = LanguageManager.Instance.GetTextValue(offer.NameKey);
            view.timer.Activate(offer.EndShow);
        }

        public override void PrepareViewBeforeShow()
        {
            UIEventListener.Get(view.btnClose).onClick = go => HandleBackAction();
        }

        public override void PrepareViewBeforeHide()
        {
            // Detached on hide so taps on a hidden popup do not pop the stack.
            UIEventListener.Get(view.btnClose).onClick = null;
        }

        public override void HandleBackAction()
        {
            NavigationController.PopViewController();
        }
    }
}
