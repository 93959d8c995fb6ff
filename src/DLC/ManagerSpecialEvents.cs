using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SmartLocalization;

namespace DLC
{
    /// <summary>The special events the game has kept (URLManager.SpecialEventsPath, XML) and the one now shown.</summary>
    public class ManagerSpecialEvents
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ManagerSpecialEvents));
        private static ManagerSpecialEvents _instance;
        private string _path;

        public List<SpecialEvent> Events = new List<SpecialEvent>();

        /// <summary>The kept events, read back from storage on first use (a new storage folder reads again).</summary>
        public static ManagerSpecialEvents Instance
        {
            get
            {
                string path = URLManager.SpecialEventsPath;
                if (_instance == null || _instance._path != path)
                {
                    _instance = new ManagerSpecialEvents();
                    if (File.Exists(path))
                    {
                        using (Stream stream = new FileStream(path, FileMode.Open))
                        {
                            _instance = (ManagerSpecialEvents)serializer.Deserialize(stream);
                        }
                    }
                    _instance._path = path;
                }
                return _instance;
            }
        }

        [XmlIgnore]
        public SpecialEvent ActiveEvent { get; private set; }

        public bool IsAvailableActiveEvent { get { return ActiveEvent != null && ActiveEvent.IsActive; } }

        /// <summary>Picks the first kept event that is active and supports the current language (an empty list supports all).</summary>
        public void SelectActiveEvent()
        {
            string language = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
            ActiveEvent = Events.FirstOrDefault(e => e.IsActive && (e.SupportLang == null || e.SupportLang.Count == 0 || e.SupportLang.Contains(language)));
        }

        public void SaveInXML()
        {
            using (Stream stream = new FileStream(_path, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        /// <summary>Updates the active event on return from one of its games.</summary>
        public void TrackSpecialEvent()
        {
            throw new NotImplementedException("[events]");
        }

        /// <summary>Gives the leaderboard reward of the active event.</summary>
        public void GetRewardCompetion(int countMoney, int countMagnet)
        {
            throw new NotImplementedException("[events]");
        }
    }
}
