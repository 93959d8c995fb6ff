/*
 * Holds the OK popup's widgets, which PopUpOKViewViewController fills and wires.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    public class PopUpOkView : ViewBase
    {
        public UILabel labelTitle;
        public UILabel labelMessage;
        public GameObject btnOk;
        public UILabel labelOk;
    }
}
