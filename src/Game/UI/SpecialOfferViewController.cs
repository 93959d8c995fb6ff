using System;
using Assets.Scripts.Shared.Engine.UI;
using DLC;

namespace Game.UI
{
    /// <summary>The popup of a special offer.</summary>
    public class SpecialOfferViewController : ViewControllerBase
    {
        public SpecialOfferViewController(SpecialOffer offer) : base(typeof(SpecialOfferViewController))
        {
            throw new NotImplementedException("[events]");
        }
    }
}
