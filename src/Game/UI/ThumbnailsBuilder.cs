using System;
using System.Collections;
using System.Collections.Generic;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>The lower panel's small pictures of the set; tapping one calls the click action with its picture.</summary>
    public class ThumbnailsBuilder : MonoBehaviour
    {
        private const float ItemWidth = 260f;

        public static event Action OnPreviewBuilded;

        public UIScrollView scrollView;

        private readonly List<GameObject> items = new List<GameObject>();
        private GameObject itemPrefab;
        private Action<Picture> onPictureClick;

        public void Init()
        {
            itemPrefab = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.THUMBNAILS_PACKAGE_ITEM);
        }

        /// <summary>Builds the thumbnails at the next frame, then raises OnPreviewBuilded.</summary>
        public void BuildPictureSet(PictureSet set, Action<Picture> onPictureClick)
        {
            this.onPictureClick = onPictureClick;
            StartCoroutine(build(set));
        }

        /// <summary>Shows the set's thumbnails at once in place of the present ones, scrolled back to the start.</summary>
        public void UpdatePictureInScroll(PictureSet set)
        {
            Clear();
            for (int i = 0; i < set.Pictures.Count; i++)
            {
                Picture picture = set.Pictures[i];
                GameObject item = NGUITools.AddChild(scrollView.gameObject, itemPrefab);
                item.name = "Thumb_" + picture.Name;
                item.transform.localPosition = new Vector3(i * ItemWidth, 0f, 0f);
                item.GetComponent<UITexture>().mainTexture = MainPackageBuilder.LoadCover(picture);
                UIEventListener.Get(item).onClick = go => onPictureClick(picture);
                items.Add(item);
            }
            scrollView.ResetPosition();
        }

        public void Dispose()
        {
            StopAllCoroutines();
            Clear();
        }

        private void Clear()
        {
            items.ForEach(NGUITools.Destroy);
            items.Clear();
        }

        private IEnumerator build(PictureSet set)
        {
            yield return null;
            UpdatePictureInScroll(set);
            OnPreviewBuilded?.Invoke();
        }
    }
}
