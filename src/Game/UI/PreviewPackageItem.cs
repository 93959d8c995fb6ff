/*
 * One cover thumbnail in the package preview grid. Init stores the Picture and the click callback,
 * then loads the cover. If the file is on disk and not flagged for update, the cover goes straight
 * to LocalTextureLoader; otherwise MonoDownloader fetches it first and the load runs on success.
 * The loader reports back through the IHaveTexture methods, which hide the loading label and mark
 * the texture loaded. Dispose unhooks the click, drops the references, destroys an unnamed texture
 * and then the GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using DLC.Command;
using DLC.Downloader;
using Game.UI;
using ServicesIntegration;

namespace Game.UI
{
	public class PreviewPackageItem : MonoBehaviour, IHaveTexture
	{
		private bool _textureLoaded = false;
		public UITexture packageTexture;

		public string CoverPath { get {return picture.CoverPath;} }

		[SerializeField] private TextureLoader.CoverLoader coverLoader;
        [SerializeField] private GameObject labelLoading;

		private Picture picture;
		private Action<Picture> onPictureClick;

		public void Init(Picture picture, Action<Picture> OnPictureClick)
		{
			this.picture = picture;
			onPictureClick = OnPictureClick;

			initCover();

			UIEventListener.Get(this.gameObject).onClick = OnPictureClicked;
		}

		public void UpdateCover()
		{
			// this != null uses Unity's overloaded equality, so a call that arrives after the
			// object was destroyed, such as a finished download, does nothing.
			if (this != null && picture != null && this.packageTexture != null)
			{
				LocalTextureLoader.RequestTexture( this, picture.CoverPath, packageTexture);
			}
		}

		public void Dispose ()
		{
			UIEventListener.Get(this.gameObject).onClick = null;

			onPictureClick = null;
			picture = null;

			if (this.packageTexture != null && this.packageTexture.mainTexture != null)
			{
				// Only a texture with an empty name is destroyed; a named one is just detached
				// from the widget.
				if( string.IsNullOrEmpty( this.packageTexture.mainTexture.name ) )
				{
					NGUITools.Destroy( this.packageTexture.mainTexture );
				}
				this.packageTexture.mainTexture = null;
			}
			this.packageTexture = null;

			NGUITools.Destroy(gameObject);
		}


		void OnPictureClicked(GameObject sender)
		{
			if (onPictureClick != null)
			{
				onPictureClick(picture);
			}
		}

		private void initCover()
		{
			// The file on disk is reused only when it exists and UpdateCover is false; in every
			// other case the cover is downloaded from ExternalCoverPath into CoverPath.
			if (File.Exists(picture.CoverPath) && !picture.UpdateCover)
			{
				UpdateCover();
			}
			else
			{
				// Kept apart from the field, which Dispose clears while the download may still run.
				Picture downloadedPicture = picture;
				MonoDownloader.Instance.StartDownload(
					picture.ExternalCoverPath,
					CoverPath,
					task =>
					{
						if(task.IsSuccesfull)
						{
							downloadedPicture.UpdateCover = false;
							// Clearing the flag lets the next Init take the file branch instead of
							// downloading again.
							UpdateCover();
						}
					}
				);
			}
		}

		#region IHaveTexture implementation

		public void LocalTextureLoaded (List<UITexture> victims)
		{
			if (this != null && this.labelLoading != null)
			{
				this.labelLoading.SetActive(false);
			}
			this._textureLoaded = true;
		}
		public bool TextureLoaded ()
		{
			return this._textureLoaded;
		}

		public bool Visible ()
		{
			// Visibility is taken from the serialized cover loader, not from this component.
			return coverLoader.Visible;
		}
		#endregion
    }
}
