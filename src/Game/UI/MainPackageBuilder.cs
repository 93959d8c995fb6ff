using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The menu's big pictures: one PlayPackageItem per picture of the set, side by side in a horizontal scroll view;
    /// the centred one shows its play button.
    /// </summary>
    public class MainPackageBuilder : MonoBehaviour
    {
        /// <summary>Distance between two pictures in the scroll view.</summary>
        private const float ItemWidth = 1200f;

        public UIScrollView scrollView;
        public event Action OnPlayViewBuilded;

        private readonly List<PlayPackageItem> items = new List<PlayPackageItem>();
        private GameObject itemPrefab;

        public void Init()
        {
            itemPrefab = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PLAY_PACKAGE_ITEM);
        }

        /// <summary>Builds the set's pictures at the next frame, then raises OnPlayViewBuilded.</summary>
        public void Build(PictureSet set)
        {
            StartCoroutine(build(set));
        }

        /// <summary>Shows the set's pictures at once in place of the present ones, the first centred.</summary>
        public void ReplacePictureSet(PictureSet set)
        {
            Clear();
            for (int i = 0; i < set.Pictures.Count; i++)
            {
                PlayPackageItem item = NGUITools.AddChild(scrollView.gameObject, itemPrefab).GetComponent<PlayPackageItem>();
                item.name = "Picture_" + set.Pictures[i].Name;
                item.transform.localPosition = new Vector3(i * ItemWidth, 0f, 0f);
                item.Picture = set.Pictures[i];
                item.packageTexture.mainTexture = LoadCover(set.Pictures[i]);
                item.onPicturePressCallback = picture => GameManager.StartGame(true);
                UIEventListener.Get(item.gameObject).onClick = go => go.GetComponent<PlayPackageItem>().OnPress();
                items.Add(item);
            }
            if (set.Pictures.Count > 0)
            {
                Centered(set.Pictures[0]);
            }
        }

        /// <summary>Scrolls the picture to the middle.</summary>
        public void Centered(Picture picture)
        {
            foreach (PlayPackageItem item in items)
            {
                item.btnPlay.SetActive(item.Picture == picture);
                if (item.Picture == picture)
                {
                    SpringPanel.Begin(scrollView.gameObject, -item.transform.localPosition, 13f);
                }
            }
        }

        public void Dispose()
        {
            StopAllCoroutines();
            Clear();
            OnPlayViewBuilded = null;
        }

        /// <summary>The picture's cover, or the picture itself where it has no cover file (prepackaged sets).</summary>
        public static Texture2D LoadCover(Picture picture)
        {
            string path = File.Exists(picture.CoverPath) ? picture.CoverPath : picture.TexturePath;
            var texture = new Texture2D(2, 2);
            if (File.Exists(path))
            {
                texture.LoadImage(File.ReadAllBytes(path));
            }
            texture.name = picture.Name;
            return texture;
        }

        private void Clear()
        {
            items.ForEach(item => NGUITools.Destroy(item.gameObject));
            items.Clear();
        }

        private IEnumerator build(PictureSet set)
        {
            yield return null;
            ReplacePictureSet(set);
            OnPlayViewBuilded?.Invoke();
        }
    }
}
