/*
 * Pop-up for choosing how to play one picture from a package item. The constructor creates the
 * view, records the picture as Content.LastUsed, reuses the item's loaded texture and initialises
 * the toggles. Show hooks the play, picture and overlay clicks and refreshes the mode; hide
 * unhooks them. Either play button hands the picture to the item's press callback, and the overlay
 * acts as back.
 */
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Events.Achievement;
using DLC;
using UnityEngine;
using Game.UI;
using ServicesIntegration;

public class SelectorDifficultyViewControlller : ViewControllerBase
{
	private SelectorDifficultyView _selectorDifficultyView;
	private PlayPackageItem _playPackageItem;

	public SelectorDifficultyViewControlller(PlayPackageItem playPackageItem) : base(typeof(SelectorDifficultyViewControlller))
	{
		viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SELECTOR_DIFFICULTY_VIEW));
		_selectorDifficultyView = viewObject.GetComponent<SelectorDifficultyView>();
		_playPackageItem = playPackageItem;

		DLC.Content.LastUsed = _playPackageItem.Picture;

		// The item's loaded cover is reused, so the preview appears without another load.
		_selectorDifficultyView.picture.mainTexture = _playPackageItem.packageTexture.mainTexture;

		_selectorDifficultyView.Init( _playPackageItem.Picture );
	}

	#region implemented abstract members of ViewControllerBase
	
	public override void OnViewCreation ()
	{
		_selectorDifficultyView.togglesHolder.isPackagesBuilded = true;
		
	}

	public override void HandleBackAction ()
	{
		NavigationController.PopViewController();
	}

	public override void PrepareViewBeforeShow ()
	{
		UIEventListener.Get(_selectorDifficultyView.btnPlay).onClick = OnPlayBtnClick;
		UIEventListener.Get(_selectorDifficultyView.btnOverlay).onClick = OnOverlayBtnClick;
		UIEventListener.Get(_selectorDifficultyView.btnPicturePlay).onClick = OnPlayBtnClick;
		_selectorDifficultyView.togglesHolder.UpdateMode();

		// The same call runs in PrepareViewBeforeHide, so the rotation toggle is notified on both
		// show and hide.
		_selectorDifficultyView.rotationToggle.OnTogleRotationEnabled();
	}

	public override void ShowView ()
	{
	   base.ShowView();
	}

	public override void PrepareViewBeforeHide ()
	{
		UIEventListener.Get(_selectorDifficultyView.btnPlay).onClick = null;
		UIEventListener.Get(_selectorDifficultyView.btnOverlay).onClick = null;
		UIEventListener.Get(_selectorDifficultyView.btnPicturePlay).onClick = null;

		_selectorDifficultyView.rotationToggle.OnTogleRotationEnabled();
	}

	public override void OnViewConstructed ()
	{}
	
	public override void DisposeView ()
	{
		base.DisposeView();
		_selectorDifficultyView.togglesHolder.Dispose();
		_selectorDifficultyView.rotationToggle.Dispose();
		// Only the reference is cleared; the texture still belongs to the package item and is not
		// destroyed.
		_selectorDifficultyView.picture.mainTexture = null;
	}
	
	#endregion
		
	private void OnPlayBtnClick (GameObject sender)
	{
		// The item's callback decides what starting the picture does.
		_playPackageItem.onPicturePressCallback( _playPackageItem.Picture );
	}

	private void OnOverlayBtnClick (GameObject sender)
	{
		HandleBackAction();
	}

	public void SetLabelReward ()
	{
	}
}
