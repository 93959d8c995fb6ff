using System;

namespace DLC
{
    /// <summary>A time-limited offer.</summary>
    public class SpecialOffer
    {
        public string Id;
        public DateTime StartShow;
        public DateTime EndShow;

        public bool IsActive { get { return DateTime.Now > StartShow && DateTime.Now < EndShow; } }
    }
}
