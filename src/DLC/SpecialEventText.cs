/*
 * Stores localization keys for an event's names, tutorials, facts and notification text, and
 * resolves them on demand through LanguageManager. Only the keys are fields that get serialized.
 * Every text property is XmlIgnore and translates its key on each read, so a language change shows
 * up without touching this object. The JSON constructor and UpdateText fill the same seven keys;
 * the notification key is handled apart from them.
 */
using System.Xml.Serialization;
using SimpleJSON;
using SmartLocalization;

namespace DLC
{
    public class SpecialEventText
    {
        public string TranslatedNameKey;
        public string TranslatedTutorialKey;
        public string TranslatedFactsHeader;
        public string TranslatedFactsText;
        public string TranslatedNamePuzzle;
        public string TranslatedNameMiniGame;
        public string TranslatedTutorialMiniGame;
        /// <summary>
        /// Neither the JSON constructor nor UpdateText sets this key, so it keeps this default
        /// unless it is assigned elsewhere.
        /// </summary>
        public string TranslatedNotificationMessage = "SpecialEvent.TaskNotification";

        public SpecialEventText()
        {
        }

        public SpecialEventText(JSONNode node)
        {
            TranslatedNameKey = node["translated_name_key"];
            TranslatedTutorialKey = node["translated_tutorial_key"];
            TranslatedFactsHeader = node["translated_facts_header_key"];
            TranslatedFactsText = node["translated_facts_text_key"];
            TranslatedNamePuzzle = node["translated_name_puzzle_key"];
            TranslatedNameMiniGame = node["translated_name_mini_game_key"];
            TranslatedTutorialMiniGame = node["translated_tutorial_mini_game_key"];
        }
        
        public void UpdateText(SpecialEventText text)
        {
            TranslatedNameKey = text.TranslatedNameKey;
            TranslatedTutorialKey = text.TranslatedTutorialKey;
            TranslatedFactsHeader = text.TranslatedFactsHeader;
            TranslatedFactsText = text.TranslatedFactsText;
            TranslatedNamePuzzle= text.TranslatedNamePuzzle;
            TranslatedNameMiniGame = text.TranslatedNameMiniGame;
            TranslatedTutorialMiniGame = text.TranslatedTutorialMiniGame;
        }
        
        [XmlIgnore] public string Name
        {
            get
            {
                return translate(TranslatedNameKey);
            }
        }

        [XmlIgnore] public string Tutorial
        {
            get
            {
                return translate(TranslatedTutorialKey);
            }
        }

        [XmlIgnore] public string FactsHeader
        {
            get
            {
                return translate(TranslatedFactsHeader);
            }
        }

        [XmlIgnore] public string FactsText
        {
            get
            {
                return translate(TranslatedFactsText);
            }
        }

        [XmlIgnore] public string NamePuzzle
        {
            get
            {
                return translate(TranslatedNamePuzzle);
            }
        }

        [XmlIgnore] public string NameMiniGame
        {
            get
            {
                return translate(TranslatedNameMiniGame);
            }
        }

        [XmlIgnore] public string TutorialMiniGame
        {
            get
            {
                return translate(TranslatedTutorialMiniGame);
            }
        }
        
        [XmlIgnore] public string NotificationMessage
        {
            get
            {
                // The translated mini-game name, then a space, then the translated notification
                // text.
                return NameMiniGame+" "+translate(TranslatedNotificationMessage);
            }
        }

        private string translate(string key)
        {
            // Looks the key up in the currently loaded language on every call. Nothing is cached
            // here.
            return LanguageManager.Instance.GetTextValue(key);
        }
    }
}
