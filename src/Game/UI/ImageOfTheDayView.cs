using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>Holds the image-of-the-day screen's widgets; its pictures are built as the menu's are.</summary>
    public class ImageOfTheDayView : ViewBase
    {
        public GameObject btnBack;
        public MainPackageBuilder builder;
    }
}
