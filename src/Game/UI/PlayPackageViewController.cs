using DLC;
using DLC.Localization;
using DLC.Server;
using Ionic.Zip;
using UnityEngine;
using Assets.Scripts.Video;
#if UNITY_MOBILE
using SavedGames.CloudOperation;
using SavedGames.Sync;
#endif

namespace Game.UI
{
public class PlayPackageViewController : Assets.Scripts.Shared.Engine.UI.ViewControllerBase
{
    bool isPlay;
   
    /// <summary>
    /// Флаг для того чтобы проверить, что активен процесс проверки интернет-подключения 
    /// </summary>
    private bool _isInternetConnectionCheckInProgress;

    /// <summary>
    /// PictureSet паззлов, выбранный пользователем.
    /// </summary>
    private PictureSet buildedPictureSet;

    /// <summary>
    /// Компонент, содержащий в себе объекты интерфейса
    /// </summary>
    private PlayPackageView _playView;


    public PlayPackageViewController(PictureSet set) : base(typeof(PlayPackageViewController))
    {
        viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PLAY_PACKAGE_VIEW));
        _playView = viewObject.GetComponent<PlayPackageView>();
        SavedGames.Utils.SavedGamesLoader.Load();
        buildedPictureSet = set;
    }

    public override void OnViewCreation()
    {
        base.OnViewCreation();
        GameState.PictureSetAlias = buildedPictureSet.Alias;
        _playView.Init();                         // Инициализация интерфейса

        _playView.mainPackageBuilder.Init();          // Инициализация перелистывающегося строительства  
        _playView.timerSpecialEvent().Init(_playView.ActivateBtnSpecialEvent);
    }

    /// <summary>
    /// Инициализация всех объектов нужных для работы
    /// </summary>
    public override void PrepareViewBeforeShow()
    {
        base.PrepareViewBeforeShow();
        isPlay = false;
        
        _playView.mainScrollView.onStoppedMoving += _playView.playScrollHelper.OnStopScroll;
        _playView.mainScrollView.onStoppedMoving += _playView.packagesBuilder.CenteredPackages;


        // Инициализация менеджера
        _playView.playScrollHelper.UpdateTextDownPart(null);
        SmartLocalization.LanguageManager.Instance.OnChangeLanguage += _playView.playScrollHelper.UpdateTextDownPart;
        DLC.Localization.SmartLocalizationManager.OnLanguageUpdated += _playView.playScrollHelper.UpdateTextDownPart;

        if (!ScreenSizeHelper.isSmartphone())
        {
            // Генерация подсказки   
            _playView.labelTips.text = LoadingTipsManager.GetRandomTip();
        }


        ActivateOffer();
        subscribeButtons();
    }


    /// <summary>
    /// Подписка на кнопки
    /// </summary>
    private void subscribeButtons()
    {
        UIEventListener.Get(_playView.btnBack).onClick = OnBackClick;
        UIEventListener.Get(_playView.btnStore).onClick = OnMyCollectionPuzzleBtnClick;
        UIEventListener.Get(_playView.btnStoreCoins).onClick = OnMyCollectionPuzzleBtnClick;
        UIEventListener.Get(_playView.btnImageOfTheDay).onClick = OnImageOfTheDayClick;
        UIEventListener.Get(_playView.btnMyImages).onClick = OnMyImagesBtnClick;
        UIEventListener.Get(_playView.btnSettings).onClick = OnSettingsClick;
        UIEventListener.Get(_playView.btnOpenMyPuzzleCollection).onClick = OnMyCollectionPuzzleBtnClick;
        UIEventListener.Get(_playView.btnOpenSelectPicture).onClick = OpenSelectPictureBtnClick;
        UIEventListener.Get(_playView.btnPiggyBank).onClick = OnPiggyBankBtnClick;
        UIEventListener.Get(_playView.btnSpecialOffer).onClick = OnSpecialOfferClick;
        UIEventListener.Get(_playView.btnSpecialEvent).onClick = OnSpecialEventClick;
    }

    /// <summary>
    /// Начало построения.
    /// 1. Показывается вью загрузки
    /// 2. Перелистывающиеся паззлы из главного экрана начинают строиться на указанный PictureSet.
    /// После построения вызывается событие OnMainPackageBuilded
    /// </summary>
    public override void OnViewConstructed()
    {
        base.OnViewConstructed();

        UIManager.ShowLoadingView();
        _playView.mainPackageBuilder.OnPlayViewBuilded += OnPlayViewBuilded; // Подписка на событие построения в UI
        _playView.mainPackageBuilder.Build(buildedPictureSet); // Запуск построения из ресурсов поставляемых вместе с игрой 
        
        SettingsManager.SetString(SettingsManager.LastPackageCode, buildedPictureSet.Alias);
    }

    /// <summary>
    /// Обработка нажатия кнопки Back
    /// </summary>
    public override void HandleBackAction()
    {
        if (_isInternetConnectionCheckInProgress)
        {
            return;
        }
        
        PopUpYesNoViewController controller = new PopUpYesNoViewController(Constants.QUIT_GAME_TITLE, Constants.QUIT_GAME_MSG);
        controller.onYesClick += () =>
        {
            Application.Quit();
        };

        controller.onNoClick += () =>
        {
            Assets.Scripts.Shared.Engine.UI.NavigationController.PopViewController();
        };
        Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(controller);
    }

    public override void PrepareViewBeforeHide()
    {
        base.PrepareViewBeforeHide();
        unsubscribeButtons();

        SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= _playView.playScrollHelper.UpdateTextDownPart;
        DLC.Localization.SmartLocalizationManager.OnLanguageUpdated -= _playView.playScrollHelper.UpdateTextDownPart;

        _playView.mainScrollView.onStoppedMoving = null;
    }

    /// <summary>
    /// Отписка от кнопок
    /// </summary>
    private void unsubscribeButtons()
    {
        UIEventListener.Get(_playView.btnBack).onClick = null;
        UIEventListener.Get(_playView.btnStore).onClick = null;
        UIEventListener.Get(_playView.btnStoreCoins).onClick = null;
        UIEventListener.Get(_playView.btnImageOfTheDay).onClick = null;
        UIEventListener.Get(_playView.btnMyImages).onClick = null;
        UIEventListener.Get(_playView.btnSettings).onClick = null;
        UIEventListener.Get(_playView.btnOpenMyPuzzleCollection).onClick = null;
        UIEventListener.Get(_playView.btnOpenSelectPicture).onClick = null;
        UIEventListener.Get(_playView.btnPiggyBank).onClick = null;
        UIEventListener.Get(_playView.btnSpecialOffer).onClick = null;
        UIEventListener.Get(_playView.btnSpecialEvent).onClick = null;
    }

    /// <summary>
    /// Перелистывающиеся паззлы построились
    /// </summary>
    private void OnPlayViewBuilded()
    {
        _playView.mainPackageBuilder.OnPlayViewBuilded -= OnPlayViewBuilded;

        _playView.packagesBuilder.Init();
        MainMenuPackageBuilder.OnPackagesBuilded += OnPackagesBuilded;
        _playView.packagesBuilder.Build(OnPackageClick);
    }

    /// <summary>
    /// Полоска с PictureSet построилась
    /// </summary>
    private void OnPackagesBuilded()
    {
        MainMenuPackageBuilder.OnPackagesBuilded -= OnPackagesBuilded;

        _playView.thumbnailsBuilder.Init();
        ThumbnailsBuilder.OnPreviewBuilded += OnThumbnails;
        _playView.thumbnailsBuilder.BuildPictureSet(buildedPictureSet, SelectPictureInThumbnails); // Запуск построения из ресурсов поставляемых вместе с игрой
    }

    /// <summary>
    /// Внизу строятся паззлы. К этому моменту Перелистывающиеся паззлы уже построились.
    /// Необходимо перелистнуть их на позицию последнего открытого паззла.
    /// </summary>
    private void OnThumbnails()
    {
        ThumbnailsBuilder.OnPreviewBuilded -= OnThumbnails;
        Picture picture = buildedPictureSet.GetPictureByAliasAndIndex(GameManager.LastOpenPackage, SettingsManager.GetInt(SettingsManager.LastOpenPicture));
        if (picture != null)
        {
            _playView.mainPackageBuilder.Centered(picture);
        }

        _playView.playScrollHelper.SpringPanelDefaultState();
        if (!GameManager.IsOpenedLastPlayerPackage)
        {
            UIManager.HideLoadingViewWithDelay(0.6f);
        }

        ShowPopUpAboutSuccesfullUploadPersonalContent();
    }

    public override void DisposeView()
    {
        _playView.mainPackageBuilder.Dispose();
        _playView.packagesBuilder.Dispose();
        _playView.thumbnailsBuilder.Dispose();
        _playView.timerSpecialEvent().Dispose();
        
        base.DisposeView();
    }

    public override void ShowView()
    {
        base.ShowView();
        GameState.PictureSetAlias = buildedPictureSet.Alias;
        _playView.packagesBuilder.UpdateBuilder(OnPackageClick);
        ActivateEvent();       
    }
    
    #region Button handlers

    private void OnBackClick(GameObject go)
    {
        HandleBackAction();
    }

    /// <summary>
    /// Обработка нажатия кнопки магазина
    /// </summary>
    /// <param name="go">Индиактор кнопки</param>
    private void OnStoreClick(GameObject go)
    {
        UIManager.ShowLoadingView();
        prepareViewBeforeInternetChecking();
        InternetStatus.IsInternetAvailableByServerPing((isAvailable) =>
        {
            if (isAvailable)
            {
                Content.LastUsed = null;
                Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerInNextFrame(new StoreViewController());
            }
            else
            {
                onInternetConnectionLost();
            }

            prepareViewAfterInternetChecking();
        });
    }

    private void prepareViewBeforeInternetChecking()
    {
        _isInternetConnectionCheckInProgress = true;
        unsubscribeButtons();
    }

    private void prepareViewAfterInternetChecking()
    {
        _isInternetConnectionCheckInProgress = false;
        subscribeButtons();
    }

    private void onInternetConnectionLost()
    {
        UIManager.HideLoadingView();
        Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.NO_INTERNET_CONNECTION_TITLE,
            Constants.NO_INTERNET_CONNECTION_MSG
        ));
    }

    /// <summary>
    /// Обработка нажатия кнопки "Копить монетки"
    /// </summary>
    /// <param name="go"></param>
    private void OnStoreCoinsClick(GameObject go)
    {
        if (Content.Instance.ApplicationsRewardExists)
        {
            Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new ScamViewController());
        }
           
    }

    /// <summary>
    /// Обработка нажатия кнопки Settings(Шестеренка в углу экрана)
    /// </summary>
    /// <param name="go"></param>
    private void OnSettingsClick(GameObject go)
    {
        Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new SettingsViewController());
    }

    /// <summary>
    /// Обработка нажатия на кнопку "Картинка Дня"
    /// </summary>
    /// <param name="go"></param>
    private void OnImageOfTheDayClick(GameObject go)
    {
        UIManager.ShowLoadingView();
        prepareViewBeforeInternetChecking();
        InternetStatus.IsInternetAvailableByServerPing((isAvailable) =>
        {
            if (isAvailable)
            {
                Content.LastUsed = null;
                Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerInNextFrame(new ImageOfTheDayViewController());
            }
            else
            {
                onInternetConnectionLost();
            }

            prepareViewAfterInternetChecking();
        });
    }

    /// <summary>
    /// Обработка на кнопку "Свои картинки"
    /// </summary>
    /// <param name="go"></param>
    private void OnMyImagesBtnClick(GameObject go)
    {
    }

    /// <summary>
    /// Событие при нажатии на PictureSet
    /// </summary>
    /// <param name="set">PictureSet к которому принадлежит паззл</param>
    private void OnPackageClick(PictureSet set)
    {
        if (set != null && set.PackageOpened)
        {
            buildedPictureSet = set;
            GameState.PictureSetAlias = buildedPictureSet.Alias;
            
            _playView.packagesBuilder.SetStateCurrentPackage();
            _playView.mainPackageBuilder.ReplacePictureSet(set);
            _playView.thumbnailsBuilder.UpdatePictureInScroll(set);

            SettingsManager.SetString(SettingsManager.LastPackageCode, set.Alias);
        }
        else if (set != null)
        {
            SettingsManager.SetString(SettingsManager.LastClickedPackageCode, set.Alias);
            Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new ScamViewController());
        }
    }

    private void OnMyCollectionPuzzleBtnClick(GameObject sender)
    {
        _playView.playScrollHelper.ChangeStateMainScroll();
    }

    private void OpenSelectPictureBtnClick(GameObject sender)
    {
        _playView.playScrollHelper.SpringPanelDefaultState();
    }

    /// <summary>
    /// Выбор перелистывающегося паззла по нажатию на внутренний паззл
    /// </summary>
    /// <param name="pic"></param>
    private void SelectPictureInThumbnails(Picture pic)
    {
        _playView.playScrollHelper.SpringPanelDefaultState();
        _playView.mainPackageBuilder.Centered(pic);
    }

    private void OnPiggyBankBtnClick(GameObject sender)
    {
    }

    private void OnSpecialOfferClick(GameObject sender)
    {
        Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new SpecialOfferViewController(ManagerSpecialOffer.Instance.ActiveOffer));
    }

    #endregion

    /// <summary>
    /// Активировать акцию
    /// </summary>
    private void ActivateOffer()
    {
        if (ManagerSpecialOffer.Instance.ActiveOffer != null)
        {
            _playView.specialOfferTimer.Activate(ManagerSpecialOffer.Instance.ActiveOffer.EndShow);
        }
        else
        {
            _playView.specialOfferTimer.gameObject.SetActive(false);
        }
    }

    private void ShowPopUpAboutSuccesfullUploadPersonalContent()
    {
    }

    private void OnSpecialEventClick(GameObject sender)
    {
        if (ManagerSpecialEvents.Instance.ActiveEvent.Contents.IsAllFilesFound())
        {
            openSpecialEvent();
        }
        else
        {
            ContentLoader.Instance.LoadAllContentSpecialEvent(openSpecialEvent);
            UIManager.ShowLoadingWhileMonoDownloading();
        }
    }

    private void openSpecialEvent()
    {
        Debug.Log("OPEN SPECIAL EVENT!");
        if (ManagerSpecialEvents.Instance.ActiveEvent.isFirstShow)
        {
            Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new CharacterInfoViewController(ManagerSpecialEvents.Instance.ActiveEvent.Texts.Tutorial, () =>
            {
                ManagerSpecialEvents.Instance.ActiveEvent.isFirstShow = false;
                ManagerSpecialEvents.Instance.SaveInXML();
                Assets.Scripts.Shared.Engine.UI.NavigationController.PopViewController();
                Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new SpecialEventViewController());
            }));
        }
        else
        {
            Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new SpecialEventViewController());
        }
    }

    /// <summary>
    /// Выбираем активное событие и проверяем соблюдены ли условия для его показа
    /// </summary>
    private void ActivateEvent()
    {
        if (InternetStatus.IsInternetAvailable)
        {
            ManagerSpecialEvents.Instance.SelectActiveEvent();
        }

        if (ManagerSpecialEvents.Instance.IsAvailableActiveEvent)
        {
            _playView.labelBtnSpecialEvent.text = ManagerSpecialEvents.Instance.ActiveEvent.Texts.Name;
            _playView.ActivateBtnSpecialEvent(true);
        }
        else
        {
            _playView.ActivateBtnSpecialEvent(false);
        }
    }

    public void ShowPopUpNews()
    {
        if (!SettingsManager.GetBoolean(SettingsManager.PopUpNewsShowed))
        {
            Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewControllerPopUp(new PopUpNewsViewController(() =>
            {
                try
                {
                    Assets.Scripts.Shared.Engine.UI.NavigationController.PopViewController();
                }
                catch
                {
                    Assets.Scripts.Shared.Engine.UI.NavigationController.PopViewController();
                }
            }));
        }
        SettingsManager.SetBoolean(SettingsManager.PopUpNewsShowed, true);
    }
}
}
