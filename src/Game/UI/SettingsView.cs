/*
 * Inspector-assigned references for the settings screen, grouped by header. They cover core
 * controls with separate iOS and Android settings roots, language switching, three tab toggles and
 * their content roots in a table, and profile input fields with required markers. The game options
 * group holds playlist and track controls, the native iOS media picker, the music and sound
 * sliders and the sticking on/off toggles. The support group holds buttons such as restore
 * purchases, package sync, upload and contact support, plus blocking widgets. The class holds no
 * logic of its own.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	public class SettingsView : ViewBase
	{
		#region Core
		[Header("SettingsViewCore")]
		public GameObject btnDone;

		public GameObject settingsIOS;
		public GameObject settingsAndroid;
		

		#endregion


		#region Lang
		[Header("Language")]
		public UILabel labelCurrentLangName;
		public GameObject btnPrevLang;
		public GameObject btnNextLang;

		#endregion

		#region Tabs

		[Header("Tabs")]
		public GameObject tabsStorage;
		public UIToggle profileTab;
		public UIToggle gameOptionsTab;
		public UIToggle supportTab;

		#endregion

		#region TabsContent

		[Header("TabsContent")]
		public UITable TabsCoreTable;
		public GameObject profileTabCore;
		public GameObject gameOptionsTabCore;
		public GameObject supportTabCore;

		#endregion


		#region ProfileTabContent

		[Header("ProfileTabContent")]
		public UITable InputFieldsTable;

		public GameObject userNameRequiredField;
		public UIInput userNameInputField;

		public GameObject emailNameRequiredField;
		public UIInput emailInputField;

		public GameObject btnReportIssue;
		public UI2DSprite avatar;

		#endregion

		#region GameOptionsTabContent

		[Header("GameOptionsTabContent")]
		public GameObject btnBack;
		public GameObject overlay;

		public UILabel PlaylistLabel;

		public GameObject btnPrevSong;
		public GameObject btnNextSong;
		public GameObject btnShowPlayList;
		public UISprite stopBtnSprite;

		public UILabel StopTrackLabel;

		public UIRect NativeIosMediaPickerViewContoller;
		public UIButtonColor btnStopNAtivePlayer;

		public UISlider sliderMusic;
		public UISlider sliderSound;

		public UIToggle btnStickingOn;
		public UIToggle btnStickingOff;

		public GameObject btnRateUs;

		#endregion


		#region SupportTabContent

		[Header("SupportTabContent")]
		public GameObject blockedWidget;
		public UIButtonColor btnRestorePurchases;
		public GameObject btnSyncPackages;
		public UIButtonColor btnUploadContent;
		public GameObject btnContactSupport;
		public GameObject BlockButtonsWidget;
		public UILabel RestorePurchasesLabel;
		#endregion

	}
}
