using System;
using System.Collections.Generic;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>Builds the preview screen's PreviewPackageItem children for a picture set, in rows of four.</summary>
    public class PreviewBuilder : MonoBehaviour
    {
        private const int Columns = 4;
        private const float CellWidth = 400f, CellHeight = 300f;

        private readonly List<PreviewPackageItem> items = new List<PreviewPackageItem>();
        private GameObject itemPrefab;

        public void Init()
        {
            itemPrefab = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.PREVIEW_PACKAGE_ITEM);
        }

        /// <summary>Creates one item per picture at once (each loads or downloads its cover); tapping one calls onPictureClick.</summary>
        public void BuildPictureSet(PictureSet set, Action<Picture> onPictureClick)
        {
            foreach (Picture picture in set.Pictures)
            {
                PreviewPackageItem item = NGUITools.AddChild(gameObject, itemPrefab).GetComponent<PreviewPackageItem>();
                item.name = "Preview_" + picture.Name;
                item.transform.localPosition = new Vector3(items.Count % Columns * CellWidth, -(items.Count / Columns) * CellHeight, 0f);
                item.Init(picture, onPictureClick);
                items.Add(item);
            }
        }

        public void Dispose()
        {
            items.ForEach(item => item.Dispose());
            items.Clear();
        }
    }
}
