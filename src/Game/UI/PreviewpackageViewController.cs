/*
 * Controls the preview screen for one PictureSet. The constructor instantiates the view prefab.
 * OnViewCreation initialises its widgets, PrepareViewBeforeShow fills the labels and hooks the
 * buttons, and PrepareViewBeforeHide unhooks them. OnViewConstructed builds the picture grid and
 * shows a loading overlay until the covers load or 20 seconds pass. A download, started from the
 * button or from a zoomed picture, subscribes to the downloader's finish event and hides the buy,
 * download and name controls; when it finishes, the play screen for the set is pushed to the root.
 * Back cancels any running animation or download.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using Game.UI;
using UnityEngine;

namespace Game.UI
{
	public class PreviewPackageViewController : ViewControllerBase
	{
		private PreviewPackageView previewpackageView;
		private PictureSet pictureSet;
		/// <summary>
		/// Static copy of the set passed to the play screen, held until ThumbnailsBuilder raises
		/// OnPreviewBuilded and OnMainMenuBuilded clears it.
		/// </summary>
		private static PictureSet _cachedPictureSet;

		public PreviewPackageViewController (PictureSet set) : base(typeof(PreviewPackageViewController))
		{
			this.pictureSet = set;
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PREVIEW_PACKAGE_VIEW));
		}

		public override void OnViewCreation ()
		{
			previewpackageView = viewObject.GetComponent<PreviewPackageView>();

			previewpackageView.btnBuyPackage.Init();
			previewpackageView.btnStoreCoins.Init();
			previewpackageView.builder.Init();

			UpdatePackagePurchaseStatus();
		}

		private void updateBuyCoinsButton ()
		{}

		public override void HandleBackAction ()
		{
			if( previewpackageView.packageDownloader.isAnimated )
			{
				previewpackageView.packageDownloader.StopAnimating();
			}
			if( previewpackageView.packageDownloader.isDownloading )
			{
				previewpackageView.packageDownloader.StopDownloading();
				// Unsubscribing keeps onPackageDownloaded from pushing the play screen after the
				// user has left, and the status goes back to NOT_DOWNLOADED for the unfinished
				// package.
				previewpackageView.packageDownloader.OnDownloadingFinished -= onPackageDownloaded;
				pictureSet.Status = PictureSetStatus.NOT_DOWNLOADED;
			}
			
			NavigationController.PopViewController();
		}

		public override void PrepareViewBeforeShow ()
		{
			previewpackageView.labelPackageName.text = pictureSet.TranslatedName;

			string imageCount = SmartLocalization.LanguageManager.Instance.GetTextValue("Images_Key");
			// Example: a Size of 24 and a localized value of "images" give "24 images", and the
			// combined label reads "Name (24 images)".
			previewpackageView.labelPicturesCount.text = pictureSet.Size + " " + imageCount;
			previewpackageView.labelPackageNameAndCount.text = pictureSet.TranslatedName + " (" + pictureSet.Size + " " + imageCount + ")";

			UIEventListener.Get(previewpackageView.btnBack).onClick = OnBackBtnClick;
			UIEventListener.Get(previewpackageView.btnBuyPackage.cachedGameObject).onClick = OnBtnBuyClick;
			UIEventListener.Get(previewpackageView.btnDownload).onClick = OnBtnDownloadClick;
			UIEventListener.Get(previewpackageView.btnStoreCoins.cachedGameObject).onClick = OnStoreCoinsClick;
		}

		public override void ShowView ()
		{
			base.ShowView();
			UpdatePackagePurchaseStatus();
			updateBuyCoinsButton();
		}

		public override void PrepareViewBeforeHide ()
		{
			UIEventListener.Get(previewpackageView.btnBack).onClick = null;
			UIEventListener.Get(previewpackageView.btnBuyPackage.cachedGameObject).onClick = null;
			UIEventListener.Get(previewpackageView.btnDownload).onClick = null;
			UIEventListener.Get(previewpackageView.btnStoreCoins.cachedGameObject).onClick = null;
		}

		public override void OnViewConstructed ()
		{
			previewpackageView.builder.BuildPictureSet(pictureSet, OnPictureClick);
			List<IHaveTexture> textures = previewpackageView.GetComponentsInChildren<IHaveTexture>().ToList();
			// The list collects every IHaveTexture child, such as the covers built on the line
			// above, so the grid must be built first.
			UIManager.ShowLoadingWhileCoversLoaded( 20.0f, ()=>{Debug.Log("Preview timeout");}, textures);
		}

		public override void DisposeView ()
		{
			previewpackageView.builder.Dispose();
			base.DisposeView();
		}

		private void OnBackBtnClick(GameObject sender)
		{
			HandleBackAction();
		}

		private void OnBtnBuyClick(GameObject sender)
		{}

		private void OnBtnDownloadClick(GameObject sender)
		{
			downloadPackage();
		}

		private void downloadPackage()
		{
			// This guard stops a second click, or the zoom view's callback, from starting another
			// download and adding a duplicate finish handler.
			if (previewpackageView.packageDownloader.isDownloading)
			{
				return;
			}

			previewpackageView.packageDownloader.OnDownloadingFinished += onPackageDownloaded;
			previewpackageView.packageDownloader.DonwloadPackage(previewpackageView.scrollView, pictureSet.Alias);

			previewpackageView.btnBuyPackage.SetActive(false);
			previewpackageView.btnDownload.SetActive(false);
			previewpackageView.labelPackageName.cachedGameObject.SetActive(false);
			previewpackageView.btnStoreCoins.DisableButton();
		}

		private void onPackageDownloaded ()
		{
			// The handler is removed first so that it runs only once per download.
			previewpackageView.packageDownloader.OnDownloadingFinished -= onPackageDownloaded;

			_cachedPictureSet = pictureSet;
			ThumbnailsBuilder.OnPreviewBuilded += OnMainMenuBuilded;
			NavigationController.PushViewControllerToRoot(new PlayPackageViewController(_cachedPictureSet));
		}

		private static void OnMainMenuBuilded ()
		{
			// This static handler removes itself, so it runs only for the first preview built
			// after the push.
			ThumbnailsBuilder.OnPreviewBuilded -= OnMainMenuBuilded;
			_cachedPictureSet = null;
		}

		private void UpdatePackagePurchaseStatus ()
		{}

		private void OnStoreCoinsClick (GameObject go)
		{
			// The promotion pop-up opens only when no download is running and Content reports an
			// applications reward.
			if (previewpackageView.packageDownloader.isDownloading || !Content.Instance.ApplicationsRewardExists)
				return;

			NavigationController.PushViewControllerPopUp(new ScamViewController());
		}
		
		private void OnPictureClick (Picture picture)
		{
			// Zooming is blocked during a download; the zoom view receives downloadPackage so it
			// can start the same download.
			if (!previewpackageView.packageDownloader.isDownloading)
				NavigationController.PushViewControllerPopUp(new ZoomViewController(picture, downloadPackage));
		}
	}
}
