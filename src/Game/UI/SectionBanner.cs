using DLC;
using DLC.Scam;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Cross-promotion banner view: one tile per promoted application not installed yet; a tap
    /// opens the application's store page.
    /// </summary>
    public class SectionBanner : MonoBehaviour
    {
        /// <summary>
        /// Template of one tile, kept inactive in the prefab.
        /// </summary>
        public UITexture BannerTemplate;

        int bannersCount = 0;

        public bool ContainsBanners
        {
            get { return bannersCount > 0; }
        }

        public void Init()
        {
            foreach (ApplicationInfo application in Content.Instance.ApplicationSections.Values)
            {
                if (PackageWatcher.IsAppInstalled( application.PackageName ))
                {
                    continue;
                }

                GameObject banner = NGUITools.AddChild( gameObject, BannerTemplate.gameObject );
                banner.name = application.PackageName;
                banner.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>( application.TexturePath );
                UIEventListener.Get( banner ).onClick = go => Application.OpenURL( application.MarketUrl );
                banner.SetActive( true );
                bannersCount++;
            }
        }
    }
}
