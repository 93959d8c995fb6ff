/*
 * Each text property looks up its key in the current language, and the two user options read and
 * write SettingsManager directly with no copy kept here.
 */
using SmartLocalization;

/// <summary>
/// Texts shown by the code (looked up by key "Constants.&lt;NAME&gt;" in the current language) and user options kept
/// through SettingsManager.
/// </summary>
public static class Constants
{
    /// <summary>
    /// The property name and the key match, so QUIT_GAME_TITLE reads "Constants.QUIT_GAME_TITLE";
    /// adding a text here also needs that key in the language's texts.
    /// </summary>
    public static string QUIT_GAME_TITLE { get { return text("QUIT_GAME_TITLE"); } }
    public static string QUIT_GAME_MSG { get { return text("QUIT_GAME_MSG"); } }
    public static string NO_INTERNET_CONNECTION_TITLE { get { return text("NO_INTERNET_CONNECTION_TITLE"); } }
    public static string NO_INTERNET_CONNECTION_MSG { get { return text("NO_INTERNET_CONNECTION_MSG"); } }
    public static string TEXT_BUTTON_CLOSE_POP_UP_IOS { get { return text("TEXT_BUTTON_CLOSE_POP_UP_IOS"); } }
    public static string PREMIUM_EMAIL_MESSAGE { get { return text("PREMIUM_EMAIL_MESSAGE"); } }
    public static string TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT { get { return text("TITLE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT"); } }
    public static string MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT { get { return text("MESSAGE_WINDOW_NOT_SETUP_EMAIL_ACCOUNT"); } }
    public static string STOP_PLAYING { get { return text("STOP_PLAYING"); } }
    public static string START_PLAYING { get { return text("START_PLAYING"); } }
    public static string DEFAULT_PLAYLIST_KEY { get { return text("DEFAULT_PLAYLIST_KEY"); } }
    public static string PLAYLIST_KEY { get { return text("PLAYLIST_KEY"); } }
    public static string MESSAGE_SUCCESSFULLY_SYNC_PACKAGES { get { return text("MESSAGE_SUCCESSFULLY_SYNC_PACKAGES"); } }
    public static string REPORT_ISSUE_TITLE { get { return text("REPORT_ISSUE_TITLE"); } }
    public static string REPORT_ISSUE_MESSAGE { get { return text("REPORT_ISSUE_MESSAGE"); } }
    public static string TITLE_FAILED_UPDATE_PERSONAL_CONTENT { get { return text("TITLE_FAILED_UPDATE_PERSONAL_CONTENT"); } }
    public static string MSG_FAILED_UPDATE_PERSONAL_CONTENT { get { return text("MSG_FAILED_UPDATE_PERSONAL_CONTENT"); } }
    /// <summary>Its "0" is replaced by the pieces count of the event's difficulty.</summary>
    public static string SPECIAL_EVENT_MSG_CONGRATULATION_FINISHED_PICTURE { get { return text("SPECIAL_EVENT_MSG_CONGRATULATION_FINISHED_PICTURE"); } }
    public static string ABBREVIATION_DAY { get { return text("ABBREVIATION_DAY"); } }
    public static string ABBREVIATION_HOUR { get { return text("ABBREVIATION_HOUR"); } }
    public static string ABBREVIATION_MINUTE { get { return text("ABBREVIATION_MINUTE"); } }
    public static string ABBREVIATION_SECONDS { get { return text("ABBREVIATION_SECONDS"); } }

    /// <summary>
    /// This is a fixed value rather than a looked-up text, so it is the same in every language.
    /// </summary>
    public static string RATE_US_URL = "market://details?id=com.example.jigsawpuzzle";

    /// <summary>
    /// Both accessors go straight to SettingsManager's UserNickname, so a set is seen by the next
    /// get with no cache in between.
    /// </summary>
    public static string USER_NICKNAME
    {
        get { return SettingsManager.GetString(SettingsManager.UserNickname); }
        set { SettingsManager.SetString(SettingsManager.UserNickname, value); }
    }

    /// <summary>
    /// Stored under SettingsManager.PuzzleSticking, passed through the same way as USER_NICKNAME.
    /// </summary>
    public static bool EnablePuzzleStiking
    {
        get { return SettingsManager.GetBoolean(SettingsManager.PuzzleSticking); }
        set { SettingsManager.SetBoolean(SettingsManager.PuzzleSticking, value); }
    }

    /// <summary>
    /// Every text property goes through here; the "Constants." prefix keeps these keys apart from
    /// the other texts in LanguageManager.
    /// </summary>
    private static string text(string name)
    {
        // The text is looked up on every call with nothing cached, so after a language change the
        // next read gives the new language.
        return LanguageManager.Instance.GetTextValue("Constants." + name);
    }
}
