/*
 * Resolves a UI or scene prefab enum value to a Resources path and loads the asset. Paths are
 * worked out lazily on first request by a switch and cached in a static dictionary, so later
 * requests skip the switch. Many entries append a Phone suffix when the device counts as a
 * smartphone, and that choice is fixed in the cache from the first lookup for the rest of the
 * session. Loading itself is not cached: each LoadPrefab call goes back to Resources, and any
 * failure along the way comes back as null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PrefabsManager
{
    public enum PREFABS_FEATURES
    {
        BACKGROUND_VIEW,
        BACKGROUND_ELEMENT,
        ZOOM_VIEW,
        CONGRATULATIONS_VIEW,
        LOADING_VIEW,
        LOADING_OVERLAY_VIEW,
        POP_UP_OK_VIEW,
        POP_UP_YES_NO_VIEW,
        POP_UP_NO_ADS,
        POP_UP_MY_IMAGES,
        POP_UP_NICKNAME,
        POP_UP_GOTO_IOTD,
        POP_UP_NEWS,
        SETTINGS_VIEW,
        MAGNET_VIEW,
        MAIN_MENU_VIEW,
        PACKAGE_ITEM,
        STORE_COINS_VIEW,
        STORE_COINS_ITEM,
        STORE_VIEW,
        FINISH_GAME_VIEW,
        STORE_PACKAGE_ITEM,
        STORE_SECTION_SET,
        STORE_BANNER,
        STORE_SECTION_BANNER_SET,
        TO_STORE_PACKAGE,
        TO_STORE_PAGE,
        PREVIEW_PACKAGE_VIEW,
        PREVIEW_PACKAGE_ITEM,
        MYIMAGES_PLAY_PACKAGE_VIEW,
        IMAGE_OG_THE_DAY_PLAY_PACKAGE_VIEW,
        PLAY_PACKAGE_VIEW,
        PLAY_PACKAGE_ITEM,
        GAME_MENU,
        SELECTOR_DIFFICULTY_VIEW,
        THUMBNAILS_PACKAGE_ITEM,
        CONTAINER_STAR,
        FRIENDS_VIEW,
        FRIENDS_LIST_VIEW,
        FRIENDS_LIST_ITEM,
        PIGGY_BANK_VIEW,
        DOWNLOADING_PACKAGES_VIEW,
        FULLSCREEN_BANNER_VIEW,
        GAME_PAUSED_VIEW,
        SPECIAL_OFFER_VIEW,
        SPECIAL_EVENT_VIEW,
        SPECIAL_EVENT_REWARD_ITEM,
        START_GAME_EVENT_VIEW,
        CHARACTER_VIEW_INFO,
        START_MINI_GAME_VIEW,
        TIMER_NEXT_TASK_VIEW,
        CONGRATULATION_SPECIAL_EVENT_VIEW,
        SPECIAL_EVENT_ROW,
        SPECIAL_EVENT_HEADER_ROW,
        HINT_VIEW,
        SPECIAL_EVENT_RULES_VIEW,
        CROSS_PROMO_BANNER_VIEW,
        CROSS_PROMO_FULLSCREEN_VIEW,
        START_APP_CROSS_PROMO_FULLSCREEN_VIEW,
        SCAM_VIEW
    }

    /// <summary>
    /// Holds only non-empty paths; a feature whose switch case yields nothing never gets an entry.
    /// </summary>
    private static Dictionary<PREFABS_FEATURES,string> PrefabsStorage = new Dictionary<PREFABS_FEATURES, string>();

    public static GameObject LoadPrefab(PREFABS_FEATURES feature)
    {
        try 
        {
            // Fills the cache first so the indexer below finds the path for every feature that has
            // a case.
            AddPrefabToDictionary(feature);

            string path = PrefabsStorage[feature];

            // The as cast gives null both when nothing exists at the path and when the asset is
            // not a GameObject.
            return Resources.Load(path) as GameObject;
        } 
		catch(Exception)
		{
            return null;
		}
    }

    private static void AddPrefabToDictionary(PREFABS_FEATURES feature)
    {
        // Only missing features reach the switch; a cached path is reused even if the device check
        // would now answer differently.
        if (!PrefabsStorage.ContainsKey(feature))
        {
            GetPrefabPath(feature);
        }
    }

    /// <summary>
    /// Stores the resolved path in the cache rather than returning it.
    /// </summary>
    private static void GetPrefabPath(PREFABS_FEATURES feature)
    {
        // Stays empty only if no case matches.
        string path = string.Empty;
        switch (feature)
        {
            // Case order does not follow the enum's order; each case just sets the path.
            case PREFABS_FEATURES.LOADING_VIEW:
                path = "Prefabs/UI/LoadingView";
                break;
            case PREFABS_FEATURES.LOADING_OVERLAY_VIEW:
                path = "Prefabs/UI/LoadingOverlayView";
                break;
            case PREFABS_FEATURES.SETTINGS_VIEW:
                // On a smartphone this yields Prefabs/UI/SettingsViewPhone, elsewhere
                // Prefabs/UI/SettingsView; every case built this way follows the same pattern.
                path = "Prefabs/UI/SettingsView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.POP_UP_OK_VIEW:
                path = "Prefabs/UI/PopUps/PopUpOkView";
                break;
            case PREFABS_FEATURES.POP_UP_YES_NO_VIEW:
                path = "Prefabs/UI/PopUps/PopUpYesNoView";
                break;
            case PREFABS_FEATURES.POP_UP_GOTO_IOTD:
                // Fixed paths like this one are shared by phones and other devices.
                path = "Prefabs/UI/PopUps/PopUpIOTDView";
                break;
            case PREFABS_FEATURES.POP_UP_NO_ADS:
                path = "Prefabs/UI/PopUps/PopUpNoAds";
                break;
            case PREFABS_FEATURES.POP_UP_MY_IMAGES:
				path = "Prefabs/UI/PopUps/PopUpMyImages" + (ScreenSizeHelper.isSmartphone() ? "Phone": string.Empty );
                break;
            case PREFABS_FEATURES.POP_UP_NICKNAME:
                path = "Prefabs/UI/PopUps/PopUpNickNameView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.HINT_VIEW:
                // The hint view lives in its own folder with a file of the same name.
                path = "Prefabs/UI/HintVIew/HintVIew";
                break;
            case PREFABS_FEATURES.POP_UP_NEWS:
                path = "Prefabs/UI/PopUps/PopUpNewsView";
                break;
            case PREFABS_FEATURES.MAIN_MENU_VIEW:
                // The main menu view and its package item have no phone variant, while
                // ToStorePackage in the same folder does.
                path = "Prefabs/UI/MainMenu/MainMenuView";
                break;
            case PREFABS_FEATURES.PACKAGE_ITEM:
                path = "Prefabs/UI/MainMenu/PackageItem";
                break;
            case PREFABS_FEATURES.STORE_VIEW:
                // The store view itself is shared, but its package items and section sets have
                // phone variants.
                path = "Prefabs/UI/Store/StoreView";
                break;
            case PREFABS_FEATURES.STORE_PACKAGE_ITEM:
                path = "Prefabs/UI/Store/StorePackageItem" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.STORE_BANNER:
                // Banner prefabs under Store/Banners never take the Phone suffix.
                path = "Prefabs/UI/Store/Banners/StoreBanner";
                break;
            case PREFABS_FEATURES.STORE_SECTION_BANNER_SET:
                path = "Prefabs/UI/Store/Banners/StoreSectionBanner";
                break;
            case PREFABS_FEATURES.CROSS_PROMO_BANNER_VIEW:
                path = "Prefabs/UI/Store/Banners/PromoBannerView";
                break;
            case PREFABS_FEATURES.CROSS_PROMO_FULLSCREEN_VIEW:
                path = "Prefabs/UI/Store/Banners/CrossPromoFullScreenBannerViewController";
                break;
            case PREFABS_FEATURES.FULLSCREEN_BANNER_VIEW:
                path = "Prefabs/UI/Store/Banners/FullScreenBanner";
                break;
            case PREFABS_FEATURES.START_APP_CROSS_PROMO_FULLSCREEN_VIEW:
                path = "Prefabs/UI/Store/Banners/StartedAppCrossPromoFullScreenBannerViewController";
                break;
            case PREFABS_FEATURES.STORE_SECTION_SET:
                path = "Prefabs/UI/Store/StoreSectionSet" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.STORE_COINS_VIEW:
                // The coins store view lives in its own StoreCoins folder and has a phone variant.
                path = "Prefabs/UI/StoreCoins/StoreCoinsView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.TO_STORE_PACKAGE:
                path = "Prefabs/UI/MainMenu/ToStorePackage" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.TO_STORE_PAGE:
                path = "Prefabs/UI/Play/ToStorePage" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.PREVIEW_PACKAGE_VIEW:
                // The preview view has one path for all devices, while its item below has a phone
                // variant.
                path = "Prefabs/UI/Preview/PreviewPackageView";
                break;
            case PREFABS_FEATURES.PREVIEW_PACKAGE_ITEM:
                path = "Prefabs/UI/Preview/PreviewPackageItem" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.ZOOM_VIEW:
                path = "Prefabs/UI/ZoomView";
                break;
            case PREFABS_FEATURES.PLAY_PACKAGE_VIEW:
                path = "Prefabs/UI/Play/PlayPackageView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.MYIMAGES_PLAY_PACKAGE_VIEW:
                // The My Images play view is shared across devices, unlike the general play view
                // above it.
                path = "Prefabs/UI/Play/MyImages/MyImagesPlayPackageView";
                break;
            case PREFABS_FEATURES.IMAGE_OG_THE_DAY_PLAY_PACKAGE_VIEW:
                // The suffix goes on the file name only, giving
                // Prefabs/UI/Play/ImageOfTheDay/ImageOfTheDayViewPhone on a smartphone.
                path = "Prefabs/UI/Play/ImageOfTheDay/ImageOfTheDayView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.PLAY_PACKAGE_ITEM:
                path = "Prefabs/UI/Play/PlayPackageItem" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.GAME_MENU:
                // Game menu, magnet and pause views have a single path each.
                path = "Prefabs/UI/Game/GameMenu";
                break;
            case PREFABS_FEATURES.MAGNET_VIEW:
                path = "Prefabs/UI/Game/MagnetVIew";
                break;
            case PREFABS_FEATURES.CONGRATULATIONS_VIEW:
                path = "Prefabs/UI/Congratulations/CongratulationsView";
                break;
            case PREFABS_FEATURES.FINISH_GAME_VIEW:
                path = "Prefabs/UI/FinishGame/FinishGameView";
                break;
            case PREFABS_FEATURES.BACKGROUND_VIEW:
                // The background view sits directly under Prefabs rather than Prefabs/UI, and
                // unlike its element has no phone variant.
                path = "Prefabs/BackgroundView";
                break;
            case PREFABS_FEATURES.BACKGROUND_ELEMENT:
                path = "Prefabs/BackgroundElement" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.SELECTOR_DIFFICULTY_VIEW:
                path = "Prefabs/UI/Play/SelectorDifficultyView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.THUMBNAILS_PACKAGE_ITEM:
                path = "Prefabs/UI/Play/Thumbnails/ThumbnailsPackageItem" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.CONTAINER_STAR:
                path = "Prefabs/UI/Play/Star/ContainerStar";
                break;
            case PREFABS_FEATURES.GAME_PAUSED_VIEW:
                path = "Prefabs/UI/Game/GamePausedView";
                break;           
            case PREFABS_FEATURES.FRIENDS_VIEW:
                // Friends prefabs have no phone variant; the list view maps to a file named
                // FriendsListHolder.
                path = "Prefabs/UI/Friends/FriendsView";
                break;
            case PREFABS_FEATURES.FRIENDS_LIST_VIEW:
                path = "Prefabs/UI/Friends/FriendsListHolder";
                break;
            case PREFABS_FEATURES.FRIENDS_LIST_ITEM:
                path = "Prefabs/UI/Friends/FriendItem";
                break;            
            case PREFABS_FEATURES.PIGGY_BANK_VIEW:
                // Piggy bank, downloading, special offer and scam views each have one path.
                path = "Prefabs/UI/PiggyBank/PiggyBankView";
                break;
	        case PREFABS_FEATURES.DOWNLOADING_PACKAGES_VIEW:
                path = "Prefabs/UI/DownloadingPackagesView";
                break;
			case PREFABS_FEATURES.SPECIAL_OFFER_VIEW:
                path = "Prefabs/UI/SpecialOffers/SpecialOfferView";
                break;
            case PREFABS_FEATURES.SCAM_VIEW:
                path = "Prefabs/UI/ScamView/ScamView";
                break;
            case PREFABS_FEATURES.SPECIAL_EVENT_VIEW:
                // Special event paths repeat the view name as a folder, and the suffix attaches to
                // the file, not the folder: SpecialEventView/SpecialEventViewPhone.
                path = "Prefabs/UI/SpecialEvent/SpecialEventView/SpecialEventView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.SPECIAL_EVENT_REWARD_ITEM:
                path = "Prefabs/UI/SpecialEvent/SpecialEventView/SpecialEventRewardItem" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.START_GAME_EVENT_VIEW:
                path = "Prefabs/UI/SpecialEvent/StartGameEventView/StartGameEventView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.CHARACTER_VIEW_INFO:
                path = "Prefabs/UI/SpecialEvent/CharacterInfoView/CharacterInfoView" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.START_MINI_GAME_VIEW:
                // The mini-game start, next-task timer and special-event congratulation views have
                // no phone variant.
                path = "Prefabs/UI/SpecialEvent/StartMiniGameView/StartMiniGameView";
                break;
            case PREFABS_FEATURES.TIMER_NEXT_TASK_VIEW:
                path = "Prefabs/UI/SpecialEvent/TimerNextTaskView/TimerNextTaskView";
                break;
            case PREFABS_FEATURES.CONGRATULATION_SPECIAL_EVENT_VIEW:
                path = "Prefabs/UI/SpecialEvent/CongratulationSpecialEventView/CongratulationSpecialEventView";
                break;
            case PREFABS_FEATURES.SPECIAL_EVENT_HEADER_ROW:
                // Record table rows live under TableRecords and take the Phone suffix like the
                // event view.
                path = "Prefabs/UI/SpecialEvent/SpecialEventView/TableRecords/SpecialEventHeaderRow" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            case PREFABS_FEATURES.SPECIAL_EVENT_ROW:
                path = "Prefabs/UI/SpecialEvent/SpecialEventView/TableRecords/SpecialEventRow" + (ScreenSizeHelper.isSmartphone() ? "Phone" : string.Empty);
                break;
            default:
                // Logs and leaves the path empty, so nothing is cached; each later LoadPrefab call
                // for this feature logs again and returns null through the caught lookup failure.
                Debug.LogError("Prefab " + feature + " not declared");
                break;
        }

		// Guards the cache so it holds only paths that a case produced.
		if(string.IsNullOrEmpty(path) == false)
        PrefabsStorage.Add(feature, path);
    }
}
