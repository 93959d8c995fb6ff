/*
 * Shows one promoted application as a clickable texture. Init stores the ApplicationInfo, sets the
 * widget depth from its Priority and loads the texture from Resources by TexturePath. While the
 * object is enabled, a click saves the package name under SettingsManager.SavedAppKey, pops the
 * current view and opens the market URL; disabling the object removes the handler.
 */
using DLC.Scam;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
	public class ApplicationTextureField : MonoBehaviour
	{
		[SerializeField] private UITexture _texture;
		
		private bool textureLoaded = false;
		private ApplicationInfo _applicationInfo;

		public void Init (ApplicationInfo applicationInfo)
		{
			this._applicationInfo = applicationInfo;
			// In NGUI a higher depth draws on top, so entries with a larger Priority cover those
			// with a smaller one.
			this._texture.depth = applicationInfo.Priority;
			loadTexture();
		}
		
		public void UpdateNguiAnchors (Transform parent)
		{
			_texture.leftAnchor.target = parent;
			_texture.rightAnchor.target = parent;
			_texture.bottomAnchor.target = parent;
			_texture.topAnchor.target = parent;
		}

		void OnEnable ()
		{
			UIEventListener.Get(this.gameObject).onClick = this.OnOpenUrlBtnClicked;
		}

		void OnDisable ()
		{
			UIEventListener.Get(this.gameObject).onClick = null;
		}

		private void loadTexture ()
		{
			this._texture.mainTexture = Resources.Load<Texture>(_applicationInfo.TexturePath);
		}

		private void OnOpenUrlBtnClicked (GameObject go)
		{
			SettingsManager.SetString(SettingsManager.SavedAppKey, this._applicationInfo.PackageName);
			NavigationController.PopViewController();
			Application.OpenURL( this._applicationInfo.MarketUrl );
		}
	}
}
