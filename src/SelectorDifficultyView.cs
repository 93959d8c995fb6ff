/*
 * Difficulty selection view holding the buttons, the picture preview, the mode toggles, the
 * rotation toggle and the reward labels; Init sets up the mode toggles and gives the rotation
 * toggle the chosen picture.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine.SocialPlatforms;

public class SelectorDifficultyView : ViewBase
{
	public GameObject btnPlay;
	public GameObject btnOverlay;
	public GameObject btnPicturePlay;
	
	public UITexture picture;
	public ModeTogglesHolder togglesHolder;
	public RotationToggle rotationToggle;
	
	public UILabel labelReward;
	public UILabel labelPiggyContribution;
	public UILabel labelRewardInfo;

	public void Init (DLC.Picture pic)
	{
		togglesHolder.Init();
		this.rotationToggle.Init( pic );

	}
}
