using System.Collections.Generic;
using System.Linq;
using Ads;
using DLC.Scam;

namespace DLC
{
    /// <summary>
    /// The content store: picture sets by alias, backgrounds, store sections, promoted applications and ad-network
    /// settings. The static members work on the live store, Content.Instance (loaded by ContentLoader.Init).
    /// </summary>
    public class Content
    {
        public static Content Instance { get; internal set; } = new Content();

        /// <summary>The picture picked for play.</summary>
        public static Picture LastUsed { get; set; }

        /// <summary>The store sections that ship with the game.</summary>
        public static List<StoreSection> precompiledStoreSectionStorage { get; set; }

        public Dictionary<string, PictureSet> PictureSets { get; } = new Dictionary<string, PictureSet>();
        public Dictionary<string, Background> GameBackgrounds { get; } = new Dictionary<string, Background>();
        public Dictionary<string, StoreSection> StoreSections { get; } = new Dictionary<string, StoreSection>();
        /// <summary>Promoted applications by package name.</summary>
        public Dictionary<string, ApplicationInfo> ApplicationSections { get; set; } = new Dictionary<string, ApplicationInfo>();
        /// <summary>Ad-network settings by network key.</summary>
        public Dictionary<string, NetworkInfo> Networks { get; } = new Dictionary<string, NetworkInfo>();

        /// <summary>True while some promoted application not yet installed can still pay its reward.</summary>
        public bool ApplicationsRewardExists
        {
            get { return ApplicationSections.Values.Any(app => !app.Rewarded && !PackageWatcher.IsAppInstalled(app.PackageName)); }
        }

        public static bool IsEmpty { get { return Instance.PictureSets.Count == 0; } }

        /// <summary>The REGULAR sets by alias, in a new dictionary.</summary>
        public static Dictionary<string, PictureSet> Regular
        {
            get { return Instance.PictureSets.Values.Where(s => s.PictureSetType == PictureSetType.REGULAR).ToDictionary(s => s.Alias); }
        }

        public static Dictionary<string, Background> Backgrounds { get { return Instance.GameBackgrounds; } }

        /// <summary>The set with that alias, or null.</summary>
        public static PictureSet GetPictureSet(string alias)
        {
            PictureSet set;
            return alias != null && Instance.PictureSets.TryGetValue(alias, out set) ? set : null;
        }

        /// <summary>The set being played (GameState.PictureSetAlias), or null.</summary>
        public static PictureSet GetActivePictureSet()
        {
            return GetPictureSet(GameState.PictureSetAlias);
        }

        public static NetworkInfo GetNetwork(string networkKey)
        {
            NetworkInfo info;
            return networkKey != null && Instance.Networks.TryGetValue(networkKey, out info) ? info : null;
        }

        /// <summary>Stores a shipped set; a set the player had already unlocked stays unlocked.</summary>
        public static void AddPrepackagedPictureSet(PictureSet set)
        {
            PictureSet stored = GetPictureSet(set.Alias);
            if (stored != null && stored.PackageOpened) set.PackageOpened = true;
            Instance.PictureSets[set.Alias] = set;
        }

        public static void AddBackground(Background background)
        {
            Instance.GameBackgrounds[background.Name] = background;
        }

        public static void AddSection(StoreSection section)
        {
            Instance.StoreSections[section.Name] = section;
        }
    }
}
