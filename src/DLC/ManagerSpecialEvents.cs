using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Assets.Scripts.Shared.Socialization;
using DLC.Downloader;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;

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

        /// <summary>Updates the active event's progress and rewards from the saved games.</summary>
        public void TrackSpecialEvent()
        {
            if (ActiveEvent != null)
            {
                ActiveEvent.SetCurrentProgress();
                SaveInXML();
            }
        }

        /// <summary>Gives the leaderboard reward of the active event.</summary>
        public void GetRewardCompetion(int countMoney, int countMagnet)
        {
            ActiveEvent.GetRewardForCompetition(countMoney, countMagnet);
            SaveInXML();
        }

        /// <summary>
        /// When online, downloads the server's events.json (a JSON array of events) and offers.json, keeps them and
        /// selects the active event (from the kept ones when a download fails); then calls onDone.
        /// </summary>
        public static void Fetch(Action onDone)
        {
            if (!InternetStatus.IsInternetAvailable)
            {
                onDone();
                return;
            }
            download("events.json", Instance.update, () =>
            {
                Instance.SelectActiveEvent();
                download("offers.json", ManagerSpecialOffer.Instance.Update, onDone);
            });
        }

        private static void download(string file, Action<JSONArray> onParsed, Action next)
        {
            string path = Path.Combine(Application.temporaryCachePath, file);
            MonoDownloader.Instance.StartDownload(ServerConst.SERVER_URL + "/" + file, path, task =>
            {
                try
                {
                    if (task.IsSuccesfull) onParsed(JSON.Parse(File.ReadAllText(path)).AsArray);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                next();
            });
        }

        /// <summary>Adds the events available now (SpecialEventHelper) or updates the kept ones with the same id.</summary>
        private void update(JSONArray nodes)
        {
            foreach (JSONNode node in nodes.Where(SpecialEventHelper.IsAvailableSpecialEvent))
            {
                var fresh = new SpecialEvent(node);
                SpecialEvent kept = Events.Find(e => e.Id == fresh.Id);
                if (kept != null) kept.UpdateEvent(fresh);
                else Events.Add(fresh);
            }
            SaveInXML();
        }
    }
}
