using System;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>One big picture of the menu; its play button shows while it is the centred one.</summary>
    public class PlayPackageItem : MonoBehaviour
    {
        public Picture Picture;
        /// <summary>Shows the picture's cover.</summary>
        public UITexture packageTexture;
        public GameObject btnPlay;
        /// <summary>Starts the game with the picture (called by the screen that picks the difficulty).</summary>
        public Action<Picture> onPicturePressCallback;

        /// <summary>A tap on the picture.</summary>
        public void OnPress()
        {
            NavigationController.PushViewControllerPopUp(new SelectorDifficultyViewControlller(this));
        }
    }
}
