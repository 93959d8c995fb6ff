/*
 * Holds the inspector-assigned buttons, labels, scroll view, builder and downloader that
 * PreviewPackageViewController reads and wires; Init only sets up the store coins button.
 */
using Assets.Scripts.Shared.Engine.UI;
using Game.UI;
using UnityEngine;

namespace Game.UI
{
	public class PreviewPackageView : MonoBehaviour
	{
		public GameObject btnBack;
		public BuyPackageButton btnBuyPackage;
		public GameObject btnDownload;
		public PreviewCoinsButtonDisabler btnStoreCoins;
		public UILabel labelCost;
		public UILabel labelPackageName;
		public UILabel labelPicturesCount;
		public UILabel labelPackageNameAndCount;
		public UIScrollView scrollView;

		public PreviewBuilder builder;
		public DownloadPreviewedPackage packageDownloader;

		public void Init()
		{
			btnStoreCoins.Init();
		}
	}
}
