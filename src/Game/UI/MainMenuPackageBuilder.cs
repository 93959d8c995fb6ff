using System;
using System.Collections;
using System.Collections.Generic;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>The lower panel's strip of regular picture sets; tapping one calls the click action with its set.</summary>
    public class MainMenuPackageBuilder : MonoBehaviour
    {
        private const float ItemWidth = 300f;

        public static event Action OnPackagesBuilded;

        public UIScrollView scrollView;

        private readonly List<PackageItem> items = new List<PackageItem>();
        private GameObject itemPrefab;
        private Action<PictureSet> onPackageClick;

        public void Init()
        {
            itemPrefab = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PACKAGE_ITEM);
        }

        /// <summary>Builds the strip at the next frame, then raises OnPackagesBuilded.</summary>
        public void Build(Action<PictureSet> onPackageClick)
        {
            this.onPackageClick = onPackageClick;
            StartCoroutine(build());
        }

        /// <summary>On each show: the click action, an item for each regular set fetched since the strip was built, and the items' states.</summary>
        public void UpdateBuilder(Action<PictureSet> onPackageClick)
        {
            this.onPackageClick = onPackageClick;
            // Before build() has run (the first show) the strip is empty and build() makes every item.
            if (items.Count > 0)
            {
                foreach (PictureSet set in Content.Regular.Values)
                {
                    if (!items.Exists(item => item.PictureSet.Alias == set.Alias))
                    {
                        AddItem(set);
                    }
                }
            }
            SetStateCurrentPackage();
        }

        /// <summary>Marks the set now shown (GameState.PictureSetAlias) and the sets not opened.</summary>
        public void SetStateCurrentPackage()
        {
            foreach (PackageItem item in items)
            {
                item.labelName.text = item.PictureSet.TranslatedName;
                item.state.spriteName = !item.PictureSet.PackageOpened ? "package_locked"
                    : item.PictureSet.Alias == GameState.PictureSetAlias ? "package_current" : "package_normal";
            }
        }

        /// <summary>Scrolls the strip so that the current set is at its start.</summary>
        public void CenteredPackages()
        {
            int index = items.FindIndex(item => item.PictureSet.Alias == GameState.PictureSetAlias);
            if (index >= 0)
            {
                SpringPanel.Begin(scrollView.gameObject, new Vector3(-index * ItemWidth, 0f, 0f), 13f);
            }
        }

        public void Dispose()
        {
            StopAllCoroutines();
            items.ForEach(item => NGUITools.Destroy(item.gameObject));
            items.Clear();
        }

        private IEnumerator build()
        {
            yield return null;
            foreach (PictureSet set in Content.Regular.Values)
            {
                AddItem(set);
            }
            SetStateCurrentPackage();
            OnPackagesBuilded?.Invoke();
        }

        private void AddItem(PictureSet set)
        {
            PackageItem item = NGUITools.AddChild(scrollView.gameObject, itemPrefab).GetComponent<PackageItem>();
            item.name = "Package_" + set.Alias;
            item.transform.localPosition = new Vector3(items.Count * ItemWidth, 0f, 0f);
            item.PictureSet = set;
            item.cover.mainTexture = MainPackageBuilder.LoadCover(set.Pictures[0]);
            // An opened set not yet downloaded opens its preview (which downloads it) instead of the click action.
            UIEventListener.Get(item.gameObject).onClick = go =>
            {
                if (set.PackageOpened && set.Status == PictureSetStatus.NOT_DOWNLOADED)
                    Assets.Scripts.Shared.Engine.UI.NavigationController.PushViewController(new PreviewPackageViewController(set));
                else
                    onPackageClick(set);
            };
            items.Add(item);
        }
    }
}
