/*
 * Holds the yes/no popup's widgets, which PopUpYesNoViewController fills and wires.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    public class PopUpYesNoView : ViewBase
    {
        public UILabel labelTitle;
        public UILabel labelMessage;
        public GameObject btnYes;
        public GameObject btnNo;
    }
}
