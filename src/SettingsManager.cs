/*
 * Wraps Unity PlayerPrefs behind named key constants used across the game. Every setter writes its
 * value and then calls PlayerPrefs.Save, so each change is written out at once. Getters check
 * HasKey first and fall back to a default for missing keys: 0, 0.0f, false or a supplied value.
 * Booleans are stored as ints, 1 for true and 0 for false.
 */
using Assets.Scripts.Shared.Loading;
using UnityEngine;

public static class SettingsManager {
	/// <summary>
	/// The key strings identify saved values; if one is renamed, data saved under the old name can
	/// no longer be read through this class.
	/// </summary>
	public static string SavedAppKey = "saved_application";
	public static string CurrentSong { get { return "current_adult_song"; } }
	public static string isMusicMuted = "music_muted";

	public static string lastUsedMode = "last_used_mode";
	public static string isPackagesPreprocessed = "is_packages_preprocessed";
	/// <summary>
	/// True only when the stored packages version equals the given one and the preprocessed flag is
	/// set; with nothing stored, the version reads 0.
	/// </summary>
	public static bool isPackagesInActualState(int version) {
		return GetInt(packagesVersion) == version && GetBoolean(isPackagesPreprocessed);
	}
	public static string packagesVersion = "packages_version";
	public static string isMusicLoop = "music_loop";
	public static string IsFirstGameRun = "is_first_game_run";
	public static string IsCoinsRewarded = "is_coins_rewarded";
	public static string IsEmbededPackageOpen = "is_embeded_package_open";
	public static string FirstGameRunDate = "first_game_run_date";
	public static string WasPurchase = "was_purchase";
	/// <summary>
	/// Some keys are const and others static string fields; the static ones can be reassigned at
	/// runtime, while the const values are compiled into the code that uses them.
	/// </summary>
	public const string GagarinNotification = "gagarin_local_notification";
	public const string BeforeGagarinNotification = "beforegagarin_local_notification";
	public static string PopUpGoToDailyPuzzlesWasShowed = "popup_goto_daily_puzzles_was_showed";
	public static string PopUpGoToDailyPuzzlesLastShowingDate = "popup_goto_daily_puzzles_last_showing_date";
	public static string WasShowedCanBuyNoAdsPopUp = "was_showed_can_buy_noads_popup";
	public static string NoAdsPopUpShowedCount = "no_ads_popup_showed_count";
	public static string WasShowedCanBuyMyImagesPopUp = "was_showed_can_buy_myimages_popup";
	public static string WasDeletedOldIOTDPackages = "was_deleted_old_IOTD_packages_second_time";
	public static string InGameTime = "in_game_time";
	public static string IsFirstPurchaseSend = "is_first_purchase_send";
	public static string isSoundMuted = "sound_muted";
	public static string volumeMusic = "music_volume";
	public static string volumeSound = "sound_volume";
	public static string IsDeleteSavesPrevBuild = "is_delete_saves_prev_build";
	public static string IsDeletedBadPackages = "is_deleted_bad_packages";
	public static string IsDeletedOldMusic = "is_deleted_old_music";
	public static string NumberRun = "number_run_app";
	public const string ScoresCount = "scores_count";
	public const string PuzzleSticking = "puzzle_sticking";
	public const string CurrentLanguage = "current_language";
	public const string JsonLastDateModified = "json_last_date_modified";
	public const string SavedAppVersion = "saved_app_version";
	public const string LastUpdateDate = "last_update_date";
	public const string UserNickname = "user_nickname";
	public const string Email = "user_email";
	public const string NickNameViewCountShows = "nickname_view_count_shows";
	public const string AnyProductPurchased = "any_product_purchased";
	public const string UserHwIdKey = "user_hw_id";
	public const string SpecialEventVersion = "special_event_version";
	public static string CurrentBalancePiggyBank = "current_balance_piggy_bank";
	public static string DateLastShakePiggyBank = "date_last_shake_piggy_bank";
	public const string HintPopViewKey = "special_hint_popup";
	public const string LastClickedPackageCode = "last_clicked_package_code";
	public const string LastPackageCode = "package_code";
	public const string LastOpenPicture = "last_open_picture_index";
	public const string IsRotationEnabled = "is_rotation_enabled";
	public const string IsProfileUpdated = "is_profile_updated";
	public const string FirstRunTimestamp = "first_run";
	public const string PopUpNewsShowed = "pop_up_news_is_showed";

	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(key);
	}

	public static void SetBoolean(string key, bool val) {
		// GetBoolean reads any nonzero int back as true.
		int valInt = val ? 1 : 0;
		SetInt(key,valInt);
	}

	/// <summary>
	/// The default is returned only when the key is missing; a stored 0 reads as false even when
	/// the default is true.
	/// </summary>
	public static bool GetBoolean(string key, bool defaultValue) {
		if (HasKey (key)) {
			return GetInt (key) != 0;
		}	
		return defaultValue;
	}

	/// <summary>
	/// Same as the overload above, with a default of false.
	/// </summary>
	public static bool GetBoolean(string key) {
		if (HasKey (key)) {
			return GetInt (key) != 0;
		}	
		return false;
	}

	public static void SetInt(string key, int val) {
		PlayerPrefs.SetInt (key, val);
		// PlayerPrefs.Save writes the prefs to disk on every setter call, so even the
		// once-a-second timer updates trigger a save each time.
		Save ();
	}

	public static void SetString(string key, string val) {
		PlayerPrefs.SetString (key, val);
		Save ();
	}

	/// <summary>
	/// The default is returned only when the key is absent; a stored empty string is returned as it
	/// is.
	/// </summary>
	public static string GetString(string key, string defaultValue = "") {
		if (HasKey (key)) {
		     return PlayerPrefs.GetString(key);
		}
		return defaultValue;
	}	

	/// <summary>
	/// A missing key gives 0, the same as a stored 0; callers that need to tell them apart must
	/// check HasKey.
	/// </summary>
	public static int GetInt(string key) {
		if (HasKey (key)) {
			return PlayerPrefs.GetInt (key);
		}
		return 0;
	}

	static void Save() {
		PlayerPrefs.Save ();
	}

	public static float GetFloat(string key) {
		if (HasKey (key)) {
			return PlayerPrefs.GetFloat (key);
		}
		
		return 0.0f;
	}

	public static void SetFloat(string key, float val) {
		PlayerPrefs.SetFloat (key, val);
		Save ();
	}

}
