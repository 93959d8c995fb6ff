using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>The news popup; its text is a localized label of the prefab.</summary>
    public class PopUpNewsView : ViewBase
    {
        public UILabel labelNews;
        public GameObject btnClose;
    }
}
