/*
 * Runs the settings screen: three tabs (game options, profile, support), sound and music sliders,
 * music player controls, a puzzle sticking on/off pair, language stepping, issue reporting with a
 * zipped content bundle, and a content fetch. OnViewCreation sets up a language cursor at the
 * current culture, and OnViewConstructed fills the profile fields. Each PrepareViewBeforeShow
 * binds buttons, sliders and language events, which PrepareViewBeforeHide unbinds. The static
 * UpdateMusicSectionSettingStateAction reaches the music section only between those two calls, and
 * DisposeView stores the profile fields before the base teardown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

using SmartLocalization;
using Assets.Scripts.Shared;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using DLC;
using Ionic.Zip;
using DLC.Localization;

namespace Game.UI
{
    public class SettingsViewController : ViewControllerBase
    {
        /// <summary>
        /// Picks which tab body UpdateTabsVisibility activates. UNDEFINED matches none of the three
        /// checks, so it would leave every tab body hidden.
        /// </summary>
        enum TABS_STATES
        {
            UNDEFINED = 0,
            GAME_OPTIONS = 1,
            PROFILE = 2,
            SUPPORT = 3
        };

        /// <summary>
        /// Raised after either sticking button writes Constants.EnablePuzzleStiking. Each raising
        /// handler checks for null before invoking.
        /// </summary>
        public static Action OnStickingUpdate;

        /// <summary>
        /// Static hook that carries UpdateMusicSectionState between show and hide. Invoking it from
        /// elsewhere during that time refreshes the play/stop sprite and music labels of the
        /// showing settings view.
        /// </summary>
        public static Action UpdateMusicSectionSettingStateAction = null;

        /// <summary>
        /// Initial value only; the first show replaces it with GAME_OPTIONS through selectStartTab.
        /// </summary>
        private TABS_STATES CurrentTabState = TABS_STATES.PROFILE;

        LanguageManager _languageManager;
        NavigationList<SmartCultureInfo> _availableLanguages;
        /// <summary>
        /// Stays true until the first show, so only that show forces the game options tab. A later
        /// show on this instance keeps the last chosen tab.
        /// </summary>
        bool isInit = true;
        /// <summary>
        /// Chooses which localization key UpdateRestorePurchasedLabel reads.
        /// </summary>
        bool PurchasedRestored;
        SettingsView settingsView;
        bool isUpdateContentClicked = false;

        /// <summary>
        /// Instantiates the settings prefab under the UI root and caches its SettingsView, through
        /// which all other members reach the widgets.
        /// </summary>
        public SettingsViewController() : base(typeof(SettingsViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SETTINGS_VIEW));
            settingsView = viewObject.GetComponent<SettingsView>();
        }

        public override void OnViewCreation()
        {
            base.OnViewCreation();

            _languageManager = SmartLocalization.LanguageManager.Instance;

            // Wraps the supported languages in a NavigationList that serves as the cursor for the
            // previous and next language buttons.
            _availableLanguages = new NavigationList<SmartCultureInfo>(_languageManager.GetSupportedLanguages());
            // The cursor starts at the loaded culture's index, so the first step moves to a
            // neighbour of the current language. updateLangButtonState compares against this
            // position.
            _availableLanguages.CurrnetIndex = _availableLanguages.IndexOf(SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture);
        }

        public override void OnViewConstructed()
        {
            base.OnViewConstructed();
            // Falls back to an empty string when no email has been saved yet.
            settingsView.emailInputField.value = SettingsManager.GetString(SettingsManager.Email, string.Empty);
            settingsView.userNameInputField.value = Constants.USER_NICKNAME;
        }

        public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

            // Paired with the -= in PrepareViewBeforeHide. Without that removal, a later
            // invocation would still reach this view after it is hidden.
            UpdateMusicSectionSettingStateAction += UpdateMusicSectionState;

            UIEventListener.Get(settingsView.btnRestorePurchases.gameObject).onClick = OnRestorePurchasesBtnClicked;
			UIEventListener.Get(settingsView.btnBack).onClick = OnBackClick;
			UIEventListener.Get(settingsView.btnContactSupport).onClick = OnSendContentBtnClick;
			
			UIEventListener.Get(settingsView.profileTab.gameObject).onClick = OnProfileTabClick;
			UIEventListener.Get(settingsView.supportTab.gameObject).onClick = OnSupportTabClick;
			UIEventListener.Get(settingsView.gameOptionsTab.gameObject).onClick = OnGameOptionsTabClick;

			UIEventListener.Get(settingsView.btnSyncPackages).onClick = OnUpdateContentBtnClicked;
			UIEventListener.Get(settingsView.btnUploadContent.gameObject).onClick = OnSyncContentBtnClick;
			UIEventListener.Get(settingsView.overlay).onClick = OnOverlayClick;

			UIEventListener.Get(settingsView.btnShowPlayList).onClick = OnShowMediaLibraryClick;
            UIEventListener.Get(settingsView.btnStopNAtivePlayer.gameObject).onClick = OnStopBtnClick;
            UIEventListener.Get(settingsView.btnNextSong).onClick = OnNextSongClick;
            UIEventListener.Get(settingsView.btnPrevSong).onClick = OnPrevSongClick;
            UIEventListener.Get(settingsView.btnRateUs).onClick = OnRateUsClick;

			UIEventListener.Get(settingsView.btnStickingOn.gameObject).onClick = OnBtnStickingOn;
			UIEventListener.Get(settingsView.btnStickingOff.gameObject).onClick = OnBtnStickingOff;

            UIEventListener.Get(settingsView.btnPrevLang.gameObject).onClick = OnBtnPrevLangClick;
            UIEventListener.Get(settingsView.btnNextLang.gameObject).onClick = OnBtnNextLangClick;

            UIEventListener.Get(settingsView.btnReportIssue).onClick = OnReportIssueBtnClick;

            // The handler is attached before the stored volume is assigned, so any change event
            // raised by that assignment just writes the same volume back.
            settingsView.sliderSound.onChange.Add(new EventDelegate(OnSoundChange));
            settingsView.sliderSound.value = MusicPlayer.SoundVolume;

            settingsView.sliderMusic.onChange.Add(new EventDelegate(OnMusicChange));
            settingsView.sliderMusic.value = MusicPlayer.MusicVolume;

            // A language switch refreshes the language buttons, the current language name, the
            // restore label and the music labels. Both handlers are removed on hide.
            _languageManager.OnChangeLanguage += UpdateLanguagesTogglesState;
            _languageManager.OnChangeLanguage += UpdateMusicSectionLabels;

			SetAvatar();
			UpdateStickingTogglesState();
			UpdateLanguagesTogglesState();

			// selectStartTab must run before UpdateTabsVisibility so that the first show opens on
			// game options rather than the initial PROFILE value.
			selectStartTab();
			UpdateTabsVisibility();
			UpdateTabsStorageVisiblity();

			UpdateRestorePurchasedLabel();
            UpdateMusicSectionState();

            // The Android settings block is always shown and the iOS block always hidden, with no
            // platform check.
            settingsView.settingsAndroid.SetActive(true);
            settingsView.settingsIOS.SetActive(false);
        }
        public override void ShowView()
        {
            base.ShowView();
            // ForceUpdate reapplies each slider's current value to its visuals now that the view
            // is on screen.
            settingsView.sliderSound.ForceUpdate();
            settingsView.sliderMusic.ForceUpdate();
        }

        public override void HandleBackAction()
        {
            base.HandleBackAction();
            NavigationController.PopViewController();
        }

        public override void PrepareViewBeforeHide()
        {
            base.PrepareViewBeforeHide();

            UpdateMusicSectionSettingStateAction -= UpdateMusicSectionState;

            UIEventListener.Get(settingsView.profileTab.gameObject).onClick = null;
			UIEventListener.Get(settingsView.supportTab.gameObject).onClick = null;
			UIEventListener.Get(settingsView.gameOptionsTab.gameObject).onClick = null;

			UIEventListener.Get(settingsView.btnRestorePurchases.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnSyncPackages).onClick = null;
			UIEventListener.Get(settingsView.btnContactSupport).onClick = null;
			UIEventListener.Get(settingsView.btnUploadContent.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnBack).onClick = null;

			UIEventListener.Get(settingsView.btnReportIssue).onClick = null;
			UIEventListener.Get(settingsView.btnRateUs).onClick = null;
			UIEventListener.Get(settingsView.btnStopNAtivePlayer.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnNextSong).onClick = null;
			UIEventListener.Get(settingsView.btnPrevSong).onClick = null;
			UIEventListener.Get(settingsView.btnShowPlayList).onClick = null;

			UIEventListener.Get(settingsView.btnStickingOn.gameObject).onClick = null;
			UIEventListener.Get(settingsView.btnStickingOff.gameObject).onClick = null;

            UIEventListener.Get(settingsView.btnPrevLang.gameObject).onClick = null;
            UIEventListener.Get(settingsView.btnNextLang.gameObject).onClick = null;

            _languageManager.OnChangeLanguage -= UpdateLanguagesTogglesState;
            _languageManager.OnChangeLanguage -= UpdateMusicSectionLabels;

            // Both sliders' delegates are cleared, so each show adds its handlers once.
            settingsView.sliderSound.onChange.Clear();
            settingsView.sliderMusic.onChange.Clear();
        }

        private void UpdateTabsStorageVisiblity()
        {
            // The storage tab strip is always hidden, and Reposition re-lays the tab table so the
            // remaining tabs close the gap.
            settingsView.tabsStorage.SetActive(false);
            settingsView.TabsCoreTable.Reposition();
        }

        private void OnBackClick(GameObject go)
        {
            NavigationController.PopViewController();
        }

        private void OnOverlayClick(GameObject go)
        {
            NavigationController.PopViewController();
        }

        public override void DisposeView ()
		{
			// Runs before the base teardown so the input fields are read first.
			SaveProfile ();
			base.DisposeView ();
		}


		private void selectStartTab()
		{
			// On the first show this switches to GAME_OPTIONS and clears isInit; every later call
			// leaves CurrentTabState untouched.
			if (isInit)
			{
                CurrentTabState = TABS_STATES.GAME_OPTIONS;
                isInit = false;
            }
        }

        private void OnProfileTabClick(GameObject go)
        {
            CurrentTabState = TABS_STATES.PROFILE;

            UpdateTabsVisibility();
        }
        private void OnGameOptionsTabClick(GameObject go)
        {
            CurrentTabState = TABS_STATES.GAME_OPTIONS;

            UpdateTabsVisibility();
        }
        private void OnSupportTabClick(GameObject go)
        {
            CurrentTabState = TABS_STATES.SUPPORT;

            UpdateTabsVisibility();
            UpdateBlockWidgetVisibility();
        }

        private void UpdateTabsVisibility()
        {
            // Exactly one of the three tab bodies is active for GAME_OPTIONS, PROFILE or SUPPORT.
            // Reposition then re-lays the table around the active body.
            settingsView.gameOptionsTabCore.SetActive(CurrentTabState == TABS_STATES.GAME_OPTIONS);
            settingsView.profileTabCore.SetActive(CurrentTabState == TABS_STATES.PROFILE);
            settingsView.supportTabCore.SetActive(CurrentTabState == TABS_STATES.SUPPORT);

            settingsView.TabsCoreTable.Reposition();
        }

        private void OnReportIssueBtnClick(GameObject go)
        {
            string emailText = settingsView.emailInputField.value;
            string nameText = settingsView.userNameInputField.value;

            // Each required-field marker shows only while its field is empty. For example, a blank
            // email with a filled name shows only the email marker.
            settingsView.userNameRequiredField.SetActive(string.IsNullOrEmpty(nameText));
            settingsView.emailNameRequiredField.SetActive(string.IsNullOrEmpty(emailText));

            // The profile fields are saved even when the report is then abandoned. The table is
            // re-laid to fit whichever markers were shown or hidden.
            SaveProfile();
            settingsView.InputFieldsTable.Reposition();

            // Nothing is sent unless both name and email are non-empty (SaveProfile keeps each non-empty one).
            if (string.IsNullOrEmpty(emailText) || string.IsNullOrEmpty(nameText))
                return;

            // Both values are written directly here, without isNeedSave's comparison.
            Constants.USER_NICKNAME = nameText;

            SettingsManager.SetString(SettingsManager.Email, emailText);

            SendContentToServer();

            // Sends the report with the regular, non-premium settings, with the zip as attachment.
            SendReportIssueEmail();
        }

        /// <summary>
        /// Builds a password-protected Content.zip in the temporary cache and returns its path. The
        /// zip holds every file under the saved games path, the content storage path, the progress
        /// storage path, the saved games info path, and two temporary text files: a listing of
        /// every file under persistentDataPath and the user data text. Any exception is logged and
        /// an empty string returned, which SendReportIssueEmail passes on as the attachment path.
        /// </summary>
        private string GetContentZipPath()
        {
            try
            {
                string filePath = FileUtils.CombinePath(Application.temporaryCachePath, "AllContent.txt");
                string outputZip = FileUtils.CombinePath(Application.temporaryCachePath, "Content.zip");
                string userData = FileUtils.CombinePath(Application.temporaryCachePath, "UserData.txt");

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // Writes one path per line with "\n" endings, so two files give "a\nb\n".
                FileUtils.GetAllFilesInDirectory(Application.persistentDataPath).ToList().ForEach(fileName => builder.Append(fileName + "\n"));
                File.WriteAllText(filePath, builder.ToString());

                File.WriteAllText(userData, GetUserDataShippingData());

                // ToList gives a mutable list so the extra paths below can be appended.
                List<string> fileList = FileUtils.GetAllFilesInDirectory(URLManager.SavedGamesPath).ToList();

                fileList.Add(ContentLoader.GetStoragePath());
                fileList.Add(URLManager.ProgressStoragePath);
                fileList.Add(filePath);
                fileList.Add(userData);
                fileList.Add(URLManager.SavedGamesInfoPath);

                FileUtils.ZipFile(outputZip, "ZIP_PASSWORD_PLACEHOLDER", fileList.ToArray());

                // The two text files are deleted only after zipping, because both are zip inputs.
                FileUtils.DeleteFile(filePath);
                FileUtils.DeleteFile(userData);

                return outputZip;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return string.Empty;
            }
        }

        private string GetUserDataShippingData()
        {
            // Returns an empty string, so UserData.txt is written empty.
            return string.Empty;
        }

        private void SendContentToServer()
        {

        }

        /// <summary>
        /// Builds the report email and hands it to EmailSender.ReportIssue. isPremium picks the
        /// premium support address and the PREMIUM_EMAIL_MESSAGE body; otherwise the regular
        /// address and an empty body are used.
        /// </summary>
        private void SendReportIssueEmail(bool isPremium = false)
        {
            // For example, nickname "Player1" with hardware id H gives "Player1 H", and an empty
            // nickname leaves just H.
            string userNickName = string.IsNullOrEmpty(Constants.USER_NICKNAME) ?
                                    ServerConst.HARDWARE_ID :
                                    Constants.USER_NICKNAME + " " + ServerConst.HARDWARE_ID;

            // The zip is built before sending, and its path is empty if building failed.
            string userStoragePath = GetContentZipPath();

            bool emailSent = EmailSender.ReportIssue(isPremium ? "premium-support@support.example" : "support@support.example",
                                                     "Report Issue from " + userNickName,
                                                     isPremium ? Constants.PREMIUM_EMAIL_MESSAGE : string.Empty,
                                                     userStoragePath);
            // When ReportIssue returns false, a popup about the missing email account is pushed,
            // and its button pops it again.
            if (!emailSent)
            {
                NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT,
                                                                                                 Constants.MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT,
                                                                                                 () => {
                                                                                                     NavigationController.PopViewController();
                                                                                                 },
                                                                                                 Constants.TEXT_BUTTON_CLOSE_POP_UP_IOS,
                                                                                                 true));
            }
        }

        private void OnRequstSucsess()
        {
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.REPORT_ISSUE_TITLE,
                                                                                                  Constants.REPORT_ISSUE_MESSAGE,
                                                                                                  null));
        }

        /// <summary>
        /// Returns true only for non-empty text that differs from the stored value. For example,
        /// "abc" against "abc" gives false, and "" against anything gives false.
        /// </summary>
        private bool isNeedSave(string text, string defaultText)
        {
           return !text.Equals(defaultText) && !string.IsNullOrEmpty(text);
        }


        private void SetAvatar()
		{
		}

		private void SaveProfile()
		{
			// Each field is stored independently, so a changed name is kept even when the email
			// field is empty.
			if (isNeedSave(settingsView.userNameInputField.value, Constants.USER_NICKNAME)) Constants.USER_NICKNAME = settingsView.userNameInputField.value;
			if (isNeedSave(settingsView.emailInputField.value, SettingsManager.GetString(SettingsManager.Email))) SettingsManager.SetString(SettingsManager.Email, settingsView.emailInputField.value);
		}

		private void OnNextSongClick(GameObject go)
		{
            MusicPlayer.Instance.Next();
		}

		private void OnShowMediaLibraryClick(GameObject go)
		{
            // When the user playlist is not playing, the native media library opens at a position
            // taken from the picker widget. The position is four floats: the x and y of the second
            // returned corner, then the widget's width and height. Otherwise the tap switches back
            // via PlayUserPlaylist(false).
            if (!MusicPlayer.Instance.UserPlaylistPlaying)
            {
                Vector2 mediaPickerSize = UIManager.WidgetSizeInScreenSpace(settingsView.NativeIosMediaPickerViewContoller);
                Vector3[] mediaPickerCorners = UIManager.WidgetCornersInScreenSpace(settingsView.NativeIosMediaPickerViewContoller);
                MusicPlayer.Instance.ShowMediaLibrary(new float[] { mediaPickerCorners[1].x, mediaPickerCorners[1].y, mediaPickerSize.x, mediaPickerSize.y });

            }
            else
            {
                MusicPlayer.Instance.PlayUserPlaylist(false);
            }

            // Refreshes the play/stop sprite and the labels, since either branch may change the
            // player state.
            UpdateMusicSectionState();
		}

        /// <summary>
        /// The parameter is ignored and optional, which lets this method serve both as an
        /// OnChangeLanguage handler and as a direct call.
        /// </summary>
        private void UpdateMusicSectionLabels(LanguageManager lang = null)
        {
            // The stop label shows STOP_PLAYING while playing and START_PLAYING while stopped. The
            // playlist label shows DEFAULT_PLAYLIST_KEY while the user playlist plays.
            settingsView.StopTrackLabel.text = !MusicPlayer.Instance.PlayerStopped ? Constants.STOP_PLAYING : Constants.START_PLAYING;
            settingsView.PlaylistLabel.text = MusicPlayer.Instance.UserPlaylistPlaying ? Constants.DEFAULT_PLAYLIST_KEY : Constants.PLAYLIST_KEY;
        }

        private void UpdateMusicSectionState()
        {
            // The sprite is "Stop" while playing and "Play" while stopped, matching the toggle in
            // OnStopBtnClick.
            settingsView.stopBtnSprite.spriteName = !MusicPlayer.Instance.PlayerStopped ? "Stop" : "Play";
            UpdateMusicSectionLabels();
        }

        private void OnStopBtnClick(GameObject go)
		{
			if (MusicPlayer.Instance.PlayerStopped)
			{
                MusicPlayer.Instance.Play();
            }
            else
			{
                MusicPlayer.Instance.Stop();
            }

            UpdateMusicSectionState();
        }

        private void OnPrevSongClick(GameObject go)
		{
            MusicPlayer.Instance.Prev();
		}

		private void OnLoopSongClick(GameObject go)
		{
            MusicPlayer.Instance.Loop();
		}

        private void OnBtnStickingOn(GameObject go)
		{
			// The on and off buttons write opposite values to the same flag, and both notify
			// OnStickingUpdate subscribers.
			Constants.EnablePuzzleStiking = true;
			if (OnStickingUpdate != null) {
				OnStickingUpdate ();
			}
		}

        private void OnBtnNextLangClick(GameObject go)
		{
            // The item returned by MoveNext supplies the new language code, which
            // ChangeSystemLanguage then applies. UpdateLanguagesTogglesState disables the next
            // button when the cursor is on the last language.
            SmartLocalizationManager.CurrentLanguage = _availableLanguages.MoveNext.languageCode;
            SmartLocalizationManager.ChangeSystemLanguage();
        }

		private void OnBtnPrevLangClick(GameObject go)
		{
            SmartLocalizationManager.CurrentLanguage = _availableLanguages.MovePrevious.languageCode;
            SmartLocalizationManager.ChangeSystemLanguage();
        }

        private void updateLangButtonState(GameObject go, SmartCultureInfo info)
        {
            UIButtonColor buttonColor = go.GetComponent<UIButtonColor>();
            // Disables the button when the cursor sits on the given item. With three languages and
            // the cursor at index 0, previous is disabled and next is enabled.
            if (  _availableLanguages.Current == info)
            {
                buttonColor.isEnabled = false;
                buttonColor.SetState(UIButtonColor.State.Disabled, true);
            }
            else
            {
                buttonColor.isEnabled = true;
                buttonColor.SetState(UIButtonColor.State.Normal, true);
           }
        }

        private void OnBtnStickingOff(GameObject go)
		{
			Constants.EnablePuzzleStiking = false;
			if (OnStickingUpdate != null) {
				OnStickingUpdate ();
			}
		}

        private void OnSoundChange()
        {
            MusicPlayer.SoundVolume = settingsView.sliderSound.value;
            // The volume is stored either way. Zero mutes sound and any higher value unmutes it: 0
            // turns sound off and 0.05 turns it back on.
            if (settingsView.sliderSound.value == 0)
            {
                MusicPlayer.isSoundEnabled = false;
            }
            else
            {
                MusicPlayer.isSoundEnabled = true;
            }
        }

        private void OnMusicChange()
        {
            // Follows the same rule as sound: the volume is set through SeMusicVolume, and only
            // zero disables music.
            MusicPlayer.SeMusicVolume(settingsView.sliderMusic.value);

            if (settingsView.sliderMusic.value == 0)
            {
                MusicPlayer.isMusicEnabled = false;
            }
            else
            {
                MusicPlayer.isMusicEnabled = true;
            }
        }

        private void UpdateLanguagesTogglesState(LanguageManager languageManager = null)
		{
            // Reads _languageManager rather than the ignored parameter. The previous button is
            // then checked against the list's first language and the next button against its last.
            settingsView.labelCurrentLangName.text = _languageManager.CurrentlyLoadedCulture.nativeName;
            updateLangButtonState(settingsView.btnPrevLang, _availableLanguages.First);
            updateLangButtonState(settingsView.btnNextLang, _availableLanguages.Last);

            // The restore label is localized, so it is fetched again on each language change.
            UpdateRestorePurchasedLabel();
        } 

		private void UpdateStickingTogglesState()
		{
			bool active = Constants.EnablePuzzleStiking;
            // The two toggles always receive opposite values from the one flag.
            settingsView.btnStickingOn.value = active;
            settingsView.btnStickingOff.value = !active;
        }
        
        private void OnSyncContentBtnClick(GameObject go)
        {
			// Disables the upload button and shows the loading view.
			UpdateSyncBtnVisibility (false);
			UIManager.ShowLoadingView ();
        }

        private void OnRateUsClick(GameObject sender)
        {
            Application.OpenURL(Constants.RATE_US_URL);
        }

        //Restore purchases.
        private void OnRestorePurchasesBtnClicked(GameObject go)
		{
			RestorePurchasesRequired();
        }

        private void OnUpdateContentBtnClicked(GameObject go)
        {
            // Set before the ping and cleared inside the callback, so it is true only while the
            // reachability check is pending; a tap meanwhile does nothing.
            if (isUpdateContentClicked) return;
            isUpdateContentClicked = true;

            InternetStatus.IsInternetAvailableByServerPing((bool isAvailable) =>
            {
                if (isAvailable)
                {
                    // Subscribing before Fetch means the completion event is caught.
                    // OnFetchComplited removes itself, so each fetch leaves no handler behind.
                    ContentLoader.OnFetchCompleted += OnFetchComplited;
                    ContentLoader.Fetch(false);

                    UIManager.ShowLoadingWhileMonoDownloading(40f, null);
                }
                else
                {
                    onInternetConnectionLost();
                }
                isUpdateContentClicked = false;
            });
        }

        private void OnSendContentBtnClick(GameObject go)
		{
            SendReportIssueEmail(true);
        }

        private void RestorePurchasesRequired()
        {
        }

        public void StoreTransactionsRestorationComplete(bool success)
		{
        }

        void DisableFurtherRestoration()
        {
            settingsView.RestorePurchasesLabel.text = "Purchases restored !";
            settingsView.btnRestorePurchases.enabled = false;
        }

        /// <summary>
        /// The key depends on PurchasedRestored, and the text is read in the current language.
        /// UpdateLanguagesTogglesState calls this, so a language switch relocalizes the label.
        /// </summary>
        private void UpdateRestorePurchasedLabel()
        {
            var languageManager = LanguageManager.Instance;
            string localizatonKey = PurchasedRestored ?
                "Restore_Purchases_Label" :
                "SettingsView.btnRestorePurchasesLabel";

            settingsView.RestorePurchasesLabel.text = languageManager.GetTextValue(localizatonKey);
        }

        #region SyncContent

        private void OnUploadComplited(bool isContentDownload, bool isBonusReceived)
		{
		}

		private void showPopUpFailedUploadPersonalContent()
		{
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.TITLE_FAILED_UPDATE_PERSONAL_CONTENT,
                                                                                              Constants.MSG_FAILED_UPDATE_PERSONAL_CONTENT,
                                                                                              () => 
                                                                                              {
                                                                                                   NavigationController.PopViewController();
                                                                                              }));
        }

        private void UpdateSyncBtnVisibility(bool active)
		{
            // Both the visual state and the BoxCollider2D follow active, so a disabled button
            // looks disabled and receives no taps.
            settingsView.btnUploadContent.SetState(active ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
            settingsView.btnUploadContent.GetComponent<BoxCollider2D>().enabled = active;
        }

        private void UpdateBlockWidgetVisibility()
        {
        }

        private void OnFetchComplited(bool isComplited)
        {
            // Unsubscribes first so the handler runs once per fetch, then hides the loading view
            // before either popup appears.
            ContentLoader.OnFetchCompleted -= OnFetchComplited;
            UIManager.HideLoadingView();

            if (isComplited)
            {
                NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(LanguageManager.Instance.GetTextValue("CongratulationsView.CongratsLabel"), Constants.MESSAGE_SUCCESSFULLY_SYNC_PACKAGES,
                                                                                                  () =>
                                                                                                  {
                                                                                                      NavigationController.PopViewController();
                                                                                                  }));
            }
            else
            {
                // A failed fetch shows the same popup as a failed ping.
                onInternetConnectionLost();
            }
        }

        private void onInternetConnectionLost()
        {
            // Pushes the no-connection popup, then hides the loading view after a delay.
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(Constants.NO_INTERNET_CONNECTION_TITLE,
                                                                                              Constants.NO_INTERNET_CONNECTION_MSG,
                                                                                              null));
            UIManager.HideLoadingViewWithDelay(0.6f);
        }
        #endregion
    }
}
