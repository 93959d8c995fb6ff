using System;
using System.Globalization;
using SimpleJSON;

namespace DLC
{
    /// <summary>A time-limited offer.</summary>
    public class SpecialOffer
    {
        public string Id;
        /// <summary>Localization key of the offer's title.</summary>
        public string NameKey;
        public DateTime StartShow;
        public DateTime EndShow;

        public SpecialOffer()
        {
        }

        /// <summary>From the server's JSON: {"id", "name_key", "start_show", "end_show"}, dates as the special events'.</summary>
        public SpecialOffer(JSONNode node)
        {
            Id = node["id"];
            NameKey = node["name_key"];
            CultureInfo provider = new CultureInfo("en-US");
            DateTime.TryParseExact(node["start_show"], "MM/dd/yyyy HH:mm:ss", provider, DateTimeStyles.None, out StartShow);
            DateTime.TryParseExact(node["end_show"], "MM/dd/yyyy HH:mm:ss", provider, DateTimeStyles.None, out EndShow);
        }

        public bool IsActive { get { return DateTime.Now > StartShow && DateTime.Now < EndShow; } }
    }
}
