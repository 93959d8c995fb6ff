/*
 * Drives the menu side of the app. Awake adds the UIManager, refreshes content when online and the
 * stored content has expired, then fetches special events, and that callback opens the menu
 * through TriggerMenu. TriggerMenu empties navigation and shows the package screen for the current
 * alias. After a game played in an image-of-the-day, my-images or special-event set, it shows the
 * last regular package instead and reopens the special screen once ThumbnailsBuilder reports
 * previews built. StartGame saves mode and picture, then loads the game scene with progress shown.
 */
using Assets.Scripts.Utils;
using UnityEngine;
using DLC;
using System.Linq;
using Assets.Scripts.Extensions;
using Assets.Scripts.Shared;
using Assets.Scripts.Popup;
using Assets.Scripts.App;
using JsonFx.Json;
using Assets.Scripts.Resources;
using Assets.Scripts.Data;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Engine;

namespace Game.UI
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Static so that the static Dispose can release the instance made by InitUIManager; it is
        /// null after Dispose.
        /// </summary>
        private static UIManager _uiManager;

		/// <summary>
		/// Set in TriggerMenu before the set is swapped for the last regular package, then read by
		/// openLastPlayedPackage to pick the special screen to reopen.
		/// </summary>
		static PictureSetType _lastPictureSetType;
		public static string LastOpenPackage 
		{
			get
			{
				var lastPack = SettingsManager.GetString (SettingsManager.LastPackageCode, string.Empty);
				Debug.Log ("LAST CODE "+lastPack);
				var packange = Content.GetPictureSet (lastPack);
				// An empty or unknown alias, or a my-images, image-of-the-day or special-event
				// set, is not returned; a fixed default alias is written back and returned, so the
				// next read finds the default stored.
				if (lastPack == string.Empty || packange == null || (packange != null && isSpecialPackage (packange))) 
				{
					SettingsManager.SetString (SettingsManager.LastPackageCode, "PokemonArts");
					return "PokemonArts";
				}

				return lastPack;
			}
			set{ SettingsManager.SetString (SettingsManager.LastPackageCode, value); }
		}

		static bool isSpecialPackage(PictureSet set)
		{
			return set.IsMyImages || set.IsImageOfTheDay || set.isSpecialEventPackage;
		}

		/// <summary>
		/// Set while a special screen is being reopened after a game; cleared when the special
		/// event screen opens or the image-of-the-day previews are built.
		/// </summary>
		public static bool IsOpenedLastPlayerPackage = false;


		private void Awake()
        {
			InitUIManager();
            if (InternetStatus.IsInternetAvailable && ContentLoader.IsExpired)
			{
                // Subscribed before Fetch so the completion is caught; onContentFetched removes
                // the handler itself.
                ContentLoader.OnFetchCompleted += onContentFetched;
                ContentLoader.Fetch(showPreloader:true);
                UIManager.ShowLoadingWhileMonoDownloading(5f);
            }
            else
            {
                onContentFetched(false);
            }
        }
		
		private void onContentFetched(bool isDownloaded)
		{
			// Unsubscribing keeps a later content fetch from opening the menu a second time.
			ContentLoader.OnFetchCompleted -= onContentFetched;
			ManagerSpecialEvents.Fetch(onSpecialOfferJSONDownloaded);
		}

		private void onSpecialOfferJSONDownloaded()
		{
			TriggerMenu();
		}

		public static void TriggerMenu()
		{
			NavigationController.PopToRootController();
            GameState.ResetPieciesLimit();
            // An empty alias falls back to LastOpenPackage, which skips special sets.
            GameState.PictureSetAlias = GameState.PictureSetAlias == string.Empty ? LastOpenPackage : GameState.PictureSetAlias;

            var pictureSet = Content.GetPictureSet(GameState.PictureSetAlias);

            var isPrerenderPreviews = false;
            if (isPrerenderPreviews) ThumbnailsBuilder.OnPreviewBuilded += OpenGalleryOnBuilded;

            if (SceneManager.IsReturnFromGameScene || (SceneManager.MenuSceneRestarted && isPrerenderPreviews))
			{
				_lastPictureSetType = PictureSetType.REGULAR;
                // For a special set the last regular package is pushed underneath, and
                // OnMainMenuBuilded opens the special screen after previews build; the early
                // return leaves processGameMessages to that handler.
                if (IsWillOpenNotRegularPackage)
                {
					IsOpenedLastPlayerPackage = true;
					if (!isPrerenderPreviews) ThumbnailsBuilder.OnPreviewBuilded += OnMainMenuBuilded;
                    _lastPictureSetType = pictureSet.PictureSetType;
                    pictureSet = Content.GetPictureSet(LastOpenPackage);
					NavigationController.PushViewController(new PlayPackageViewController(pictureSet));
                    return;
                }
			}
			else if (!Assets.Scripts.Shared.Statistics.Statistics.IsEmbededPackageOpen)
			{
				Assets.Scripts.Shared.Statistics.Statistics.IsEmbededPackageOpen = true;
			}
				
            NavigationController.PushViewController(new PlayPackageViewController(pictureSet));
            processGameMessages();
		}

		public static bool IsWillOpenNotRegularPackage
		{
			get
			{
				PictureSet pictureSet = Content.GetPictureSet(GameState.PictureSetAlias);
				return pictureSet.PictureSetType == PictureSetType.IMAGE_OF_THE_DAY || pictureSet.PictureSetType == PictureSetType.MY_IMAGES || pictureSet.isSpecialEventPackage;
			}
		}
        
		public static void StartGame(bool startedNewGame)
		{
			UIManager.ShowLoadingView();

            SettingsManager.SetInt(SettingsManager.lastUsedMode, GameState.Mode);
            GameState.SetIndex(Content.LastUsed.IndexInPictureSet);
            // The menu centres this picture when it opens again.
            SettingsManager.SetInt(SettingsManager.LastOpenPicture, Content.LastUsed.IndexInPictureSet);
			GiveMagnetToUser (Content.LastUsed);

			// For the set with this alias the index is recomputed as the last used picture's
			// position in the active set's list; FindIndex gives -1 if it is absent.
			if (Content.GetActivePictureSet().Alias == "Started") 
			{
				GameState.SetIndex (Content.GetActivePictureSet ().Pictures.ToList ().FindIndex (item => (item == Content.LastUsed)));
			}

			GameState.isStartedNewGame = startedNewGame;

			if (startedNewGame)
			{
				SaveGameManager.Reset(GameState.GetRotation());
			}

			NavigationController.PopToRootController();
            UnityEngine.AsyncOperation op = SceneManager.LoadSceneAsync("game");

            UIManager.StartShowingAsyncOperationProgress(op);
		}

		private static void GiveMagnetToUser(Picture pic)
		{
		}
	
		public static void OpenGalleryOnBuilded()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= OpenGalleryOnBuilded;
            OpenGalleryPackage();
		}

		private static void OnMainMenuBuilded()
		{
			// The handler removes itself, so later preview builds don't reopen the screen.
			ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;
			openLastPlayedPackage();
            processGameMessages();
		}

        private static void OpenGalleryPackage()
        {
		}

		private static void openLastPlayedPackage()
		{
			var pictureSet = Content.GetPictureSet(GameState.PictureSetAlias);

            // Types other than these three do nothing; for image of the day the flag stays set
            // until previews are built, while a special event clears it at once.
            switch (_lastPictureSetType)
            {
                case PictureSetType.MY_IMAGES:
                    OpenGalleryPackage();
                    break;
                case PictureSetType.IMAGE_OF_THE_DAY:
				ThumbnailsBuilder.OnPreviewBuilded += onPreviewBuilded;
                NavigationController.PushViewController(new ImageOfTheDayViewController());
                break;
                case PictureSetType.SPECIAL_EVENT:
					IsOpenedLastPlayerPackage = false;
					UIManager.HideLoadingView();
					ManagerSpecialEvents.Instance.TrackSpecialEvent();
					NavigationController.PushViewControllerPopUp(new SpecialEventViewController());
                    break;
            }
		}

		private static void onPreviewBuilded()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= onPreviewBuilded;
			IsOpenedLastPlayerPackage = false;
		}

        private static void processGameMessages()
        {
            // A full-screen popup, when shown, takes priority over the obsolete-version popup.
            if (StandardPopUp.ShowFullScreenPopUp()) return;

            if (AppVersionSaver.AppSettings.IsCurrentAppVersionObsolete)
            {
                UIManager.ShowGameObsoletePopUp();
            }
        }

		private void InitUIManager()
		{
			_uiManager = gameObject.AddComponent<UIManager>();
			_uiManager.Init();
		}

		public static void Dispose()
		{
			ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;

			_uiManager.Dispose();
			_uiManager = null;

			IOTDCoversLoader.Dispose ();
		}
    }
}
