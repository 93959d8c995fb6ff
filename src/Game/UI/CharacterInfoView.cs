/*
 * Holds the info panel's buttons, its text label and the slide and scale tweens its controller
 * plays.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
    public class CharacterInfoView : ViewBase
    {
        public GameObject btnOverlay;
        public GameObject btnClose;
        public GameObject btnStart;
        public UILabel labelInfo;
        public TweenScale tweenScale;
        public TweenPosition tweenPosition;
    }
}
