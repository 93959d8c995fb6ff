using SimpleJSON;

namespace DLC
{
    /// <summary>A reward of a special event, given once the event's completion reaches Target.</summary>
    public class RewardSpecialEvent
    {
        public string Id;
        /// <summary>Completion fraction (0..1) that gives the reward.</summary>
        public float Target;
        /// <summary>"magnet" or "gold" (gold pieces), and how many.</summary>
        public string Type;
        public int Count;
        public bool IsAchieved { get; set; }
        /// <summary>Achieved but not yet shown to the player.</summary>
        public bool IsFirstAchived { get; set; }

        public RewardSpecialEvent()
        {
        }

        /// <summary>From an item of the event JSON's "rewards": {"id", "target", "type", "count"}.</summary>
        public RewardSpecialEvent(JSONNode node)
        {
            Id = node["id"];
            Target = node["target"].AsFloat;
            Type = node["type"];
            Count = node["count"].AsInt;
        }
    }
}
