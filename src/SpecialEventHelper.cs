/*
 * Static checks on raw event JSON, made before a SpecialEvent is built, plus a countdown
 * formatter. IsAvailableSpecialEvent needs both the platform filter and the show window to pass.
 * IsLocalNotificationAvailable combines the platform filter with a substring test on the event id.
 * setPlatform sets the current platform to ANDROID before each platform check, and each check logs
 * its result.
 */
using System;
using System.Globalization;
using DLC;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;

public static class SpecialEventHelper
{
    private enum Platform
    {
        ANDROID = 0,
        IOS = 1,
        AMAZON = 2,
        UNDERFINED = 3
    }

    private const string _localizationKey = "localization";
    private const string _platformKey = "platform";
    private const string _startShowKey = "start_show";
    private const string _endShowKey = "end_show";

    private static string _formatDate = "MM/dd/yyyy HH:mm:ss";
    private static Platform _currentPlatform = Platform.UNDERFINED;

    public static bool IsLocalNotificationAvailable(string eventName, JSONNode node)
    {
        string idEvent = node["id"];
        // Contains is a case-sensitive substring test, so an eventName of "ev" matches the id
        // "ev_1".
        return idEvent.Contains(eventName) && isPlatformSupport(node);
    }
    
    public static bool IsAvailableSpecialEvent(JSONNode node)
    {
        return isPlatformSupport(node) && isDateSupport(node);
    }

    private static bool isLanguageSupport(JSONNode node)
    {
        string currentLang = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
        bool result = node[_localizationKey].AsArray.Count == 0;
        foreach (var language in node[_localizationKey].AsArray)
        {
            if (currentLang.Equals(language.ToString().Substring(1, language.ToString().Length - 2)))
            {
                result = true;
                break;
            }
        }
        Debug.Log("LANGUAGE SUPPORT = "+result);
        return result;
    }

    private static bool isPlatformSupport(JSONNode node)
    {
        setPlatform();

        // An empty platform list allows every platform.
        bool     result  = node[_platformKey].AsArray.Count == 0;
        foreach (var platform in node[_platformKey].AsArray)
        {
            // Each entry's text form loses its first and last characters, the quotes around the
            // JSON string, before Enum.Parse. A name that is no Platform member makes Enum.Parse
            // throw, and a null entry becomes UNDERFINED, which never matches.
            Platform currentPlatform = platform != null ? (Platform) Enum.Parse(typeof(Platform), platform.ToString().Substring(1, platform.ToString().Length - 2)) : Platform.UNDERFINED;
            if (currentPlatform == _currentPlatform && _currentPlatform != Platform.UNDERFINED)
            {
                result = true;
                break;
            }
        }
        Debug.Log("PLATFORM SUPPORT = "+result);
        return result;
    }
    
    private static bool isDateSupport(JSONNode node)
    {
        DateTime start = DateTime.MinValue;
        DateTime end = DateTime.MinValue;
        CultureInfo provider = new CultureInfo("en-US");
        bool startTime = DateTime.TryParseExact(node[_startShowKey], _formatDate, provider, DateTimeStyles.None, out start);
        bool     endTime = DateTime.TryParseExact(node[_endShowKey], _formatDate, provider, DateTimeStyles.None, out end);
        // Both bounds are exclusive. A failed parse leaves that date at MinValue and makes the
        // method return false.
        bool result = (DateTime.Now > start && DateTime.Now < end);
        Debug.Log("DATE SUPPORT = " + ((startTime && endTime && result) ? true : false));
        return startTime && endTime && result;
    }

    private static void setPlatform()
    {
        _currentPlatform = Platform.ANDROID;
    }

    public static bool IsLanguageSupport(SpecialEvent specialEvent)
    {
        // Needs an exact match of the loaded language code. Unlike the JSON platform filter, an
        // empty list means the language is not supported.
        return specialEvent.SupportLang.Contains(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
    }
    
    public static string formatTimer(TimeSpan timeSpan)
    {
        // A span of a day or more shows days, hours and minutes, and a shorter span shows hours,
        // minutes and seconds. Each number is padded to two digits, so 1 day, 2 hours and 5
        // minutes gives 01, 02 and 05 with the day, hour and minute abbreviations.
        if (timeSpan.Days != 0) 
            return 
                string.Format("{0:00}"+ Constants.ABBREVIATION_DAY+" {1:00}" + 
                              Constants.ABBREVIATION_HOUR + " {2:00}" + Constants.ABBREVIATION_MINUTE
                    , timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
        return
            string.Format("{0:00}"+ Constants.ABBREVIATION_HOUR+" {1:00}" + 
                          Constants.ABBREVIATION_MINUTE + " {2:00}" + Constants.ABBREVIATION_SECONDS
                , timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }
}
