/*
 * Displays one special event reward and plays its collect animation. RewardDone starts the done
 * mark's fade and the scale tween, but only on the reward's first achievement. The fade's end
 * turns on the fly-out copy, and the fly-out's end hides it and calls the reposition callback
 * given to Init. Dispose removes the finish callbacks Init added.
 */
using DLC;
using System;
using UnityEngine;

namespace Game.UI
{
    public class SpecialEventRewardItem : MonoBehaviour
    {
        public GameObject BackgroundDone;
        public GameObject Magnet;
        public GameObject GoldPiece;
        public UILabel labelReward;

        public GameObject FlyMagnet;
        public GameObject FlyGoldPiece;
        public UILabel flyLabelReward;

        /// <summary>
        /// Public copy of the reward's Id, set in Init.
        /// </summary>
        public string IdUsedReward;
        RewardSpecialEvent _reward;
        private TweenAlpha _tweenAlpha;
        public TweenPosition _tweenPosition;
        public TweenScale _tweenScale;

        Action _reposition;

        /// <summary>
        /// Shows the reward (magnet or gold piece, its count, the done mark when achieved); the done mark's fade is
        /// followed by the fly-out, whose end hides it and calls reposition.
        /// </summary>
        public void Init(RewardSpecialEvent reward, Action reposition)
        {
            _reward = reward;
            _reposition = reposition;
            IdUsedReward = reward.Id;
            // Only the exact type "magnet" shows the magnet icons. Any other type shows the gold
            // piece, in both the static copy and the fly-out copy.
            bool magnet = reward.Type == "magnet";
            Magnet.SetActive(magnet);
            FlyMagnet.SetActive(magnet);
            GoldPiece.SetActive(!magnet);
            FlyGoldPiece.SetActive(!magnet);
            // Both labels get the same text, so a Count of 3 gives "+3".
            labelReward.text = flyLabelReward.text = "+" + reward.Count;
            BackgroundDone.SetActive(reward.IsAchieved);
            // BackgroundDone must carry a TweenAlpha, whose finish starts the fly-out.
            _tweenAlpha = BackgroundDone.GetComponent<TweenAlpha>();
            _tweenAlpha.AddOnFinished(new EventDelegate(StartFlySection));
            _tweenPosition.AddOnFinished(new EventDelegate(StopPlay));
            _tweenPosition.gameObject.SetActive(false);
        }

        public void RewardDone()
        {
            if (_reward.IsFirstAchived)
            {
                MusicPlayer.PlayMagnetBuySound();

                _tweenAlpha.tweenFactor = 0;
                _tweenAlpha.PlayForward();

                _tweenScale.tweenFactor = 0;
                _tweenScale.PlayForward();

                // Clearing the flag after starting the tweens makes a later call do nothing, so
                // the animation plays once per reward.
                _reward.IsFirstAchived = false;

            }
        }

        void StartFlySection()
        {

            this._tweenPosition.gameObject.SetActive(true);
            this._tweenPosition.tweenFactor = 0;
            this._tweenPosition.PlayForward();
        }

        void StopPlay()
        {
            this._tweenPosition.gameObject.SetActive(false);
            if (_reposition != null)
            {
                _reposition();
            }
        }

        public void Dispose()
        {
            _tweenPosition.onFinished.Clear();
            _tweenAlpha.onFinished.Clear();
            _reposition = null;
        }
    }
}
