using System;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
    /// <summary>The special event's screen: its pictures, rewards and leaderboard.</summary>
    public class SpecialEventViewController : ViewControllerBase
    {
        public SpecialEventViewController() : base(typeof(SpecialEventViewController))
        {
            throw new NotImplementedException("[events]");
        }
    }
}
