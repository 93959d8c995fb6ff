/*
 * Keeps the leaderboard for the current competition event. It fetches rows from the server, sorts
 * them by score, caches them in one XML file per event and posts score changes. GetTableRecord
 * fetches, and SetScore and AddScore send, only after Init has accepted an event id. Init loads
 * the cached table, so readers see the saved rows until an HTTP reply arrives. Replies are handled
 * in BestHTTP callbacks, which replace the rows, save them and raise OnTableReady. FindYourself
 * maps the player's position in the sorted rows to a reward tier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Assets.Scripts.Shared.Socialization;
using BestHTTP;
using DLC;
using SimpleJSON;
using UnityEngine;

public class SpecialEventRowTable
{
    public int Score;
    public int EventID;
    public string HardwareID;
    public string Name;
    public string Avatar;

    public SpecialEventRowTable(JSONNode node)
    {
        Score = node["score"].AsInt;
        // The event id comes from the "offer" key.
        EventID = node["offer"].AsInt;
        GetInfoPlayer(node["player"]);
    }

    public SpecialEventRowTable()
    {
    }

    private void GetInfoPlayer(JSONNode node)
    {
        HardwareID = node["hardwareId"];
        Name = node["name"];
        Avatar = node["avatar"];
    }
}

public class SpecialEventTableRecords
{
    /// <summary>
    /// DateTime.MinValue makes the first GetTableRecord after a reset fetch at once. The value is
    /// saved with the rows, so a cached time less than 30 seconds old delays the first fetch.
    /// </summary>
    public DateTime LastTimeUpdateTable = DateTime.MinValue;
    public List<SpecialEventRowTable> TableRecords = new List<SpecialEventRowTable>();

    public SpecialEventTableRecords()
    {
    }

    public void ResetParametrs()
    {
        LastTimeUpdateTable = DateTime.MinValue;
        TableRecords.Clear();
    }
}

public class SpecialEventTableRecordsManager
{
    private static SpecialEventTableRecordsManager _instance;
    private SpecialEventTableRecords _tableRecords = new SpecialEventTableRecords();

    /// <summary>
    /// Covers rank 1, ranks 2 to 3, ranks 4 to 10 and ranks 11 to 30. Ranks above 30 match no tier.
    /// </summary>
    public List<SpecialEventNameRewardGroup> RewardGroup;

    private int _currentEventId = -1;
    private string _pathInEvent =  "/offers/";
    
    public Action<List<SpecialEventRowTable>> OnTableReady;

    private bool _isInit;
    private string _server
    {
        get { return ServerConst.SERVER_URL+_pathInEvent; }
    }
    
    private SpecialEventTableRecordsManager()
    {
        RewardGroup = new List<SpecialEventNameRewardGroup>();
        RewardGroup.Add(new SpecialEventNameRewardGroup("Puzzle Guru", 1, 15000, 50));
        RewardGroup.Add(new SpecialEventNameRewardGroup("Puzzle Experts", 2,3, 10000, 50));
        RewardGroup.Add(new SpecialEventNameRewardGroup("Puzzle Masters", 4,10, 7000, 30));
        RewardGroup.Add(new SpecialEventNameRewardGroup("Puzzle Enthusiasts ", 11,30, 4000, 10));
    }
    
    public static SpecialEventTableRecordsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpecialEventTableRecordsManager();
            }
            return _instance;
        }
    }
    
    public void Init(int eventID)
    {
        // Calling again with the same id keeps the cached rows and timer. An id of -1, which is
        // SpecialEvent.ServerIdEvent's default, is ignored and leaves the previous event in place.
        if (eventID != _currentEventId && eventID != -1) 
        {
            _isInit = true;
            // Resets before loading, so when no cache file exists the table starts empty instead
            // of holding the previous event's rows.
            _tableRecords.ResetParametrs();
            _currentEventId = eventID;
            loadInXml(eventID);
        }
    }

    public List<SpecialEventRowTable> GetTableRecord(bool isForce=false)
    {
        // Fetches at most once every 30 seconds unless isForce is set. The fetch is asynchronous,
        // so this call returns the rows already held and fresh rows arrive through OnTableReady.
        // sort assigns a new list, so a list returned earlier does not follow later changes.
        bool isAvailableUpdate = (DateTime.Now - _tableRecords.LastTimeUpdateTable).TotalSeconds > 30;
        if (_isInit)
        {
            if (isAvailableUpdate || isForce)
            {
                // The time is stamped before the request is sent, so a failed request also waits
                // 30 seconds before the next try.
                _tableRecords.LastTimeUpdateTable = DateTime.Now;
                getTableRecord(_currentEventId);
            }
        }
        sort();
        return _tableRecords.TableRecords;
    }

    public SpecialEventNameRewardGroup FindGroup(int pos)
    {
        // Returns the first tier whose inclusive range holds pos, or null. A pos of 5 falls in the
        // 4 to 10 range.
        return RewardGroup.Find(item => pos >= item.StartRange && pos <= item.EndRange);
    }

    public void SetScore(int score)
    {
        if (_isInit)
        {
            changeScore(setScoreRequest(_currentEventId, score));
        }
    }

    public void AddScore(int score)
    {
        if (_isInit)
        {
            changeScore(addScoreRequest(_currentEventId, score));
        }
    }
    
    /// <summary>
    /// For event 7 and score 120 this gives SERVER_URL + "/offers/set/" + the hardware id +
    /// "?event=7&amp;score=120". addScoreRequest differs only in "add/".
    /// </summary>
    private string setScoreRequest(int idEvent, int score)
    {
        return _server+"set/"+ServerConst.HARDWARE_ID+
               "?event="+idEvent+"&score="+score;
    }
    
    private string addScoreRequest(int idEvent, int score)
    {
        return _server+"add/"+ServerConst.HARDWARE_ID+
               "?event="+idEvent+"&score="+score;
    }
    
    private string getTableRecordRequest(int idEvent)
    {
        return _server+"list/"+ServerConst.HARDWARE_ID
                +"?event="+idEvent;
    }

    private void getTableRecord(int idEvent)
    {
        // The callback receives the request and response, and both logResponse and
        // parseTableRecord check the response for null before using it.
        HTTPRequest req = new HTTPRequest(new Uri(getTableRecordRequest(idEvent)), HTTPMethods.Get, (request, response) => {
            logResponse(request, response);
            parseTableRecord(response);
        });
        req.Send();
    }

    private void changeScore(string url)
    {
        // The reply to a score change is only logged.
        HTTPRequest req = new HTTPRequest(new Uri(url), HTTPMethods.Get, (request, response) => {
            logResponse(request, response);
        });
        req.Send();
    }
    
    private static void logResponse(HTTPRequest request, HTTPResponse response)
    {
        if (request != null && response != null)
        {
            Debug.Log("Request= " + request.Uri+" resp status= "+ response.StatusCode+
                      " resp msg= "+response.Message+" resp data= "+response.DataAsText);
        }
    }

    private void parseTableRecord(HTTPResponse response)
    {
        if (response != null && !string.IsNullOrEmpty(response.DataAsText))
        {
            // If the reply is not a JSON array, the null check leaves the current rows unchanged.
            JSONArray array = JSON.Parse(response.DataAsText).AsArray;
            if (array != null)
            {
                // Replaces every row, then sorts, saves and notifies in that order, so the file
                // and the listeners both get the sorted rows.
                _tableRecords.TableRecords.Clear();
                foreach (JSONNode rowData in array)
                {
                    SpecialEventRowTable rowTable = new SpecialEventRowTable(rowData);
                    _tableRecords.TableRecords.Add(rowTable);
                }
                sort();
                saveInXml();
                if(OnTableReady!=null) OnTableReady(_tableRecords.TableRecords);
            }
        }
    }
    
    /// <summary>
    /// Replaces the whole records object, including LastTimeUpdateTable, with the saved one.
    /// </summary>
    private void loadInXml(int idEvent)
    {
        if (File.Exists(URLManager.GetPathSavesTableRecordsSpecialEvents(idEvent)))
        {
            XmlSerializer     xmlFormat = new XmlSerializer(typeof(SpecialEventTableRecords));
            using (Stream fStream = new FileStream(URLManager.GetPathSavesTableRecordsSpecialEvents(idEvent),
                                                   FileMode.Open))
            {
                _tableRecords = xmlFormat.Deserialize(fStream) as SpecialEventTableRecords;
                fStream.Close();
            }
        }
    }

    private void saveInXml()
    {
        // Saves only once Init has set an event id. FileMode.Create overwrites the previous file
        // for that event.
        if (_tableRecords != null && _currentEventId != -1)
        {
            XmlSerializer xmlFormat = new XmlSerializer(typeof(SpecialEventTableRecords));
            using (Stream fStream = new FileStream(URLManager.GetPathSavesTableRecordsSpecialEvents(_currentEventId),
                                                   FileMode.Create))
            {
                xmlFormat.Serialize(fStream, _tableRecords);
            }
        }
    }

    public void Dispose()
    {
        // Only drops the listeners. The singleton and its rows stay.
        OnTableReady = null;
    }

    private void sort()
    {
        if (_tableRecords.TableRecords.Count > 0)
        {
            // OrderByDescending is a stable sort, so rows with equal scores keep the order the
            // server sent.
            _tableRecords.TableRecords =
                _tableRecords.TableRecords.OrderByDescending(item => item.Score).ToList();
        }
    }

    public void FindYourself()
    {
        // The rank is the row's index plus one in the current order, which GetTableRecord and
        // parseTableRecord keep sorted by score. A match at index 2 is rank 3, in the 2 to 3 tier.
        // Every row carrying this device's hardware id is checked.
        for (var index = 0; index < _tableRecords.TableRecords.Count; index++)
        {
            var item = _tableRecords.TableRecords[index];
            if (item.HardwareID.Equals(ServerConst.HARDWARE_ID))
            {
                var group = FindGroup(index+1);
                if (group != null)
                {
                    ManagerSpecialEvents.Instance.GetRewardCompetion(group.CountMoney, group.CountMagnet);
                }
            }
        }
    }
}
