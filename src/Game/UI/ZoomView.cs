/*
 * Widget references that the zoom controller fills with a picture's cover and wires to its
 * buttons.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>Holds the zoom screen's widgets.</summary>
    public class ZoomView : ViewBase
    {
        public UITexture picture;
        public GameObject btnDownload;
        public GameObject btnClose;
    }
}
