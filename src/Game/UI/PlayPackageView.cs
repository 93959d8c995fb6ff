using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The menu screen: the big pictures of the set (mainPackageBuilder), the lower panel that the main scroll view
    /// reveals (the set strip and the set's thumbnails), the buttons, the tip and the event and offer timers.
    /// </summary>
    public class PlayPackageView : ViewBase
    {
        public GameObject btnBack;
        public GameObject btnStore;
        public GameObject btnStoreCoins;
        public GameObject btnImageOfTheDay;
        public GameObject btnMyImages;
        public GameObject btnSettings;
        public GameObject btnOpenMyPuzzleCollection;
        public GameObject btnOpenSelectPicture;
        public GameObject btnPiggyBank;
        public GameObject btnSpecialOffer;
        public GameObject btnSpecialEvent;

        public UILabel labelTips;
        public UILabel labelBtnSpecialEvent;
        /// <summary>The lower panel's caption and arrow, switched by playScrollHelper.</summary>
        public UILabel labelDownPart;
        public UI2DSprite arrowDownPart;

        public UIScrollView mainScrollView;
        public PlayScrollHelper playScrollHelper;
        public MainPackageBuilder mainPackageBuilder;
        public MainMenuPackageBuilder packagesBuilder;
        public ThumbnailsBuilder thumbnailsBuilder;
        public SpecialOfferTimer specialOfferTimer;
        [SerializeField] private SpecialEventTimeControl specialEventTimeControl;
        /// <summary>Captions localized by their LocalizeWidget.</summary>
        [SerializeField] private UILabel labelStore, labelImageOfTheDay, labelMyImages;

        public void Init()
        {
            // The offer button shows with the offer's timer: it sits in the timer's object.
            btnSpecialOffer.transform.SetParent(specialOfferTimer.transform, false);
            playScrollHelper.Init(mainScrollView, arrowDownPart, labelDownPart, btnSettings);
        }

        public SpecialEventTimeControl timerSpecialEvent()
        {
            return specialEventTimeControl;
        }

        /// <summary>Shows or hides the special event button (with its label).</summary>
        public void ActivateBtnSpecialEvent(bool active)
        {
            btnSpecialEvent.SetActive(active);
            labelBtnSpecialEvent.gameObject.SetActive(active);
        }
    }
}
