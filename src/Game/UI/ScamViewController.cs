/*
 * Pop-up that lists promoted applications which are not installed. The constructor creates the
 * view and collects each ApplicationSections entry whose package PackageWatcher does not report as
 * installed, then sorts them by ascending Priority. OnViewCreation adds one
 * ApplicationTextureField per entry under TexturesStorage. The close button, the overlay and the
 * back action all pop this controller, and the click handlers exist only between show and hide.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using DLC.Scam;
using UnityEngine;

namespace Game.UI
{
	public class ScamViewController : ViewControllerBase
	{	private List<ApplicationInfo> _applicationsList = new List<ApplicationInfo>();
		private ScamView _scamView;

		public ScamViewController() : base(typeof(ScamViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SCAM_VIEW));
			_scamView = viewObject.GetComponent<ScamView>();
		
			fillApplicationList();
		}
		
		private void fillApplicationList ()
		{
			foreach (var item in Content.Instance.ApplicationSections.Values)
			{
				if (PackageWatcher.IsAppInstalled(item.PackageName) == false)
				{
					_applicationsList.Add(item);
				}
			}

			// OrderBy is stable, so entries with equal Priority keep their enumeration order; for
			// example, priorities 3, 1, 2 become 1, 2, 3.
			_applicationsList = _applicationsList.OrderBy(item => item.Priority).ToList();
		}

		public override void OnViewCreation ()
		{
			base.OnViewCreation();
			loadTextures();
		}
		
		private void loadTextures ()
		{
			foreach (var item in _applicationsList)
			{
				ApplicationTextureField applicationTexture = NGUITools.AddChild(_scamView.TexturesStorage, _scamView.TexturePrefab).GetComponent<ApplicationTextureField>();
				applicationTexture.Init(item);
				// Every entry is anchored to the same storage transform; entries from one prefab
				// share a layout, and the Priority depth set in Init decides which draws on top.
				applicationTexture.UpdateNguiAnchors(_scamView.TexturesStorage.transform);
			}
		}
		
		public override void PrepareViewBeforeShow ()
		{
			UIEventListener.Get(_scamView.btnclose).onClick = OnCloseBtnClicked;
			UIEventListener.Get(_scamView.overlay).onClick = OnCloseBtnClicked;
		}

		public override void PrepareViewBeforeHide ()
		{
			UIEventListener.Get(_scamView.btnclose).onClick = null;
			UIEventListener.Get(_scamView.overlay).onClick = null;
		}

		private void closeView ()
		{
			NavigationController.PopViewController();
		}

		private void OnCloseBtnClicked (GameObject go)
		{
			closeView();
		}

		public override void HandleBackAction()
		{
			closeView();
		}
	}
}
