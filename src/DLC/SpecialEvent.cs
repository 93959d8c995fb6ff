/*
 * Models one limited-time special event that is built from a server JSON description and kept in
 * step with later versions of it. The JSON constructor parses dates in a fixed en-US format, picks
 * the phone or tablet difficulty, builds the content, text and task parts, and then computes
 * IsFinished. UpdateEvent copies a newer instance's server settings onto this one and keeps local
 * play state, including which rewards were already achieved. SetCurrentProgress sums saved-game
 * progress over the event's picture set into three fractions and marks the rewards reached, and
 * the piece-count properties turn those fractions into piece numbers. Most derived members read
 * Contents.UsedPictureSet, so the package's picture set must be resolvable when they are used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Notification;
using SimpleJSON;
using UnityEngine;

namespace DLC
{
    public class SpecialEvent
    {
        public string Id;
        public bool isFirstShow = true;
        public int version;
        public DateTime StartShow;
        public DateTime EndShow;
        public DateTime StartModeInformation;
        public DateTime EndModeInformation;
        public int Difficulty;
        public bool IsRotation;
        public bool IsAvailable;
        public bool IsFinished;
        /// <summary>
        /// AvailblePiecesForCurrentImg treats this as a running total, where every picture before
        /// the current one uses up one picture's worth of pieces.
        /// </summary>
        public int CountPiecies;
        public bool IsCompetition;
        /// <summary>
        /// SpecialEventTableRecordsManager.Init ignores the value -1.
        /// </summary>
        public int ServerIdEvent = -1;
        /// <summary>
        /// Fraction of the whole set's summed progress that counts as the full target. With 0.5 and
        /// 10 pictures, the target is reached at a summed progress of 5.
        /// </summary>
        public float CompletedPersent;
        /// <summary>
        /// SetCurrentProgress fills these three fields. Only TargetProgress and RewardProgress are
        /// capped at 1.
        /// </summary>
        public float CurrentProgress;
        public float TargetProgress;
        public float RewardProgress;
        /// <summary>
        /// Set by GetRewardForCompetition, so any later call does nothing.
        /// </summary>
        public bool competitionRewardIsReceived;

        public SpecialEventTask Task;
        public SpecialEventText Texts;
        public SpecialEventContent Contents;
        public List<string> SupportLang;
        public List<RewardSpecialEvent> ListReward;

        /// <summary>
        /// Month/day/year with a 24-hour clock, parsed with the en-US culture.
        /// </summary>
        private string _formatDate = "MM/dd/yyyy HH:mm:ss";

        /// <summary>
        /// SendNotification and CancelNotification pass this same id.
        /// </summary>
        private int idNotification = 1;

        /// <summary>
        /// Leaves the lists and sub-objects null. XmlSerializer needs a parameterless constructor.
        /// </summary>
        public SpecialEvent()
        {
        }

        public SpecialEvent(JSONNode node)
        {
            ListReward = new List<RewardSpecialEvent>();
            SupportLang = new List<string>();
            Id = node["id"];
            version = node["version"].AsInt;
            CultureInfo provider = new CultureInfo("en-US");
            // The TryParseExact results are not checked. A missing or malformed date leaves the
            // field at DateTime.MinValue, and an EndShow of MinValue makes UpdateStateEvent report
            // the event as finished.
            DateTime.TryParseExact(node["start_show"], _formatDate, provider, DateTimeStyles.None, out StartShow);
            DateTime.TryParseExact(node["end_show"], _formatDate, provider, DateTimeStyles.None, out EndShow);
            // The information window opens the moment the show window closes, so it runs from
            // EndShow to EndModeInformation.
            StartModeInformation = EndShow;
            DateTime.TryParseExact(node["end_info_mode"], _formatDate, provider, DateTimeStyles.None, out EndModeInformation);
            Difficulty = ScreenSizeHelper.isSmartphone() ? node["difficulty_phone"].AsInt : node["difficulty_ipad"].AsInt;
            IsRotation = node["rotation"].AsBool;
            IsAvailable = node["available"].AsBool;
            IsCompetition = node["competition"].AsBool;
            ServerIdEvent = node["server_id_event"].AsInt;
            CompletedPersent = node["completed_persent"].AsFloat;
            Contents = new SpecialEventContent(node["content"]);
            Texts = new SpecialEventText(node["texts"]);
            Task = new SpecialEventTask(node["task"]);
            foreach (var rewardNode in node["rewards"].AsArray)
            {
                ListReward.Add(new RewardSpecialEvent(rewardNode));
            }
            foreach (var language in node["localization"].AsArray)
            {
                SupportLang.Add(language);
            }
            // Must come after Contents is assigned, because UpdateStateEvent reads
            // Contents.IsExistAvailablePicture.
            UpdateStateEvent();
        }

        /// <summary>
        /// Id, CountPiecies, the progress fraction fields, isFirstShow and
        /// competitionRewardIsReceived are not copied, so local play state survives a server
        /// update.
        /// </summary>
        public void UpdateEvent(SpecialEvent specialEvent)
        {
            version = specialEvent.version;
            StartShow = specialEvent.StartShow;
            EndShow = specialEvent.EndShow;
            StartModeInformation = specialEvent.StartModeInformation;
            EndModeInformation = specialEvent.EndModeInformation;
            Difficulty = specialEvent.Difficulty;
            IsRotation = specialEvent.IsRotation;
            IsAvailable = specialEvent.IsAvailable;
            IsCompetition = specialEvent.IsCompetition;
            ServerIdEvent = specialEvent.ServerIdEvent;
            CompletedPersent = specialEvent.CompletedPersent;
            // Existing sub-objects are updated in place so their local state survives, namely
            // Contents' current picture and Task's wait timer. When an existing part is null, this
            // instance takes the other instance's object instead.
            if (Texts != null) Texts.UpdateText(specialEvent.Texts);
            else Texts = specialEvent.Texts;
            if (Task != null)  Task.UpdateTask(specialEvent.Task);
            else Task = specialEvent.Task;
            if (Contents != null) Contents.UpdatePath(specialEvent.Contents);
            else Contents = specialEvent.Contents;
            
            updateAllReward(specialEvent);
            updateLocalization(specialEvent.SupportLang);
            UpdateStateEvent();
        }

        /// <summary>
        /// Replaces the language list's contents and creates the list first when it is null.
        /// </summary>
        private void updateLocalization(List<string> newLocalization)
        {
            if (SupportLang == null)
            {
                SupportLang = new List<string>();
            }
            SupportLang.Clear();
            foreach (string localization in newLocalization)
            {
                SupportLang.Add(localization);
            }
        }

        /// <summary>
        /// Marks the event finished in three cases: the show window has ended, summed progress
        /// equals the number of pictures (CurrentProgress of 1), or Contents has advanced past its
        /// last picture.
        /// </summary>
        public void UpdateStateEvent()
        {
            IsFinished = DateTime.Now >= EndShow || CurrentProgress >= 1 || !Contents.IsExistAvailablePicture;
        }
        
        /// <summary>
        /// Takes the other instance's reward objects as the new list. Each one keeps IsAchieved
        /// from the old reward with the same Id. Rewards missing from the new list are dropped, and
        /// new rewards start unachieved. For example, old rewards A(achieved) and B with new
        /// rewards A and C give A(achieved) and C(not achieved).
        /// </summary>
        private void updateAllReward(SpecialEvent specialEvent)
        {
            List<RewardSpecialEvent>     newList     = new List<RewardSpecialEvent>();
            int indexFounded = -1;
            foreach (RewardSpecialEvent item in specialEvent.ListReward)
            {
                indexFounded = ListReward.FindIndex(element => element.Id == item.Id);
                item.IsAchieved = indexFounded >= 0 ? ListReward[indexFounded].IsAchieved : false;
                newList.Add(item);
            }

            ListReward.Clear();
            ListReward = newList;
        }
        
        [XmlIgnore]
        public bool IsActive
        {
            get
            {
                // True inside either the show window or the information window, but only when the
                // event is available and its picture set resolves. XmlIgnore keeps it out of saved
                // XML.
                return (isDateActive() || isInfoMode()) && IsAvailable && Contents.UsedPictureSet != null;
            }
        }

        public bool isDateActive()
        {
            // Both bounds are exclusive, unlike isInfoMode.
            return DateTime.Now > StartShow && DateTime.Now < EndShow;
        }

        /// <summary>
        /// IsFirstAchived is true only on the call that first reaches a reward's target and is
        /// false on every later call. With target 0.5, a first call at 0.6 sets IsAchieved and
        /// IsFirstAchived, and a second call clears only IsFirstAchived. Rewards below the target
        /// are left untouched.
        /// </summary>
        public void GiveAvailableRewards(float percentageOfCompletion)
        {
            foreach (var reward in ListReward)
            {
                if (percentageOfCompletion >= reward.Target)
                {
                    if (reward.IsAchieved)
                    {
                        reward.IsFirstAchived = false;
                    }
                    else
                    {
                        reward.IsFirstAchived = true;
                        reward.IsAchieved = true;
                    }
                }
            }
            UpdateStateEvent();
        }
        
        private bool isInfoMode()
        {
            // Both bounds are inclusive.
            return DateTime.Now >= StartModeInformation && DateTime.Now <= EndModeInformation;
        }

        public int MaxCountPiecesForReward
        {
            get
            {
                // Pieces needed to reach the highest reward target. CompletedPersent 0.5, a top
                // target of 0.8, 100 pieces per picture and 10 pictures give round(0.4 * 100 * 10)
                // = 400.
                return getProgressInPieces(CompletedPersent *persentMaxReward());
            }
        }

        public int MaxCountPiecesTarget
        {
            get
            {
                // With the same numbers, round(0.5 * 100 * 10) = 500.
                return getProgressInPieces(CompletedPersent);
            }
        }
        
        /// <summary>
        /// The current piece count, capped at the top reward's piece count.
        /// </summary>
        public int CountPiecesRewardProgress
        {
            get { 
                int countPiecesCurrentProgress = CountPiecesCurrentProgress;
                if (countPiecesCurrentProgress >= MaxCountPiecesForReward)
                {
                    return MaxCountPiecesForReward;
                }
                return countPiecesCurrentProgress;
            }
        }
        
        public int CountPiecesCurrentProgress
        {
            get { return getProgressInPieces(CurrentProgress); }
        }
        
        /// <summary>
        /// The current piece count, capped at the target's piece count.
        /// </summary>
        public int CountPiecesTargetProgress
        {
            get {
                int countPiecesCurrentProgress = this.CountPiecesCurrentProgress;
                if (countPiecesCurrentProgress >= MaxCountPiecesTarget)
                {
                    return MaxCountPiecesTarget;
                }
                return countPiecesCurrentProgress;
            }
        }

        /// <summary>
        /// Returns the highest reward Target. With no rewards it returns 0, which makes
        /// MaxCountPiecesForReward 0.
        /// </summary>
        private float persentMaxReward()
        {
            if (ListReward.Count>0)
            {
                return ListReward.Max(item => item.Target);
            }
            return 0;
        }
        
        private int getProgressInPieces(float persent)
        {
            // Fraction times pieces per picture times pictures in the set. Math.Round rounds
            // halves to even by default, so 2.5 becomes 2.
            return (int) System.Math.Round(persent *
                                           GameState._GetNumbersPiecesCount(Difficulty) * Contents.UsedPictureSet.Size);
        }
        
        /// <summary>
        /// Pictures without a saved game add 0. For example, a Size of 10 with saves at 1, 1 and
        /// 0.5 gives a sum of 2.5 and a CurrentProgress of 0.25. With a CompletedPersent of 0.5,
        /// TargetProgress is 2.5 / 5 = 0.5. With a top reward target of 0.8, RewardProgress is 2.5
        /// / 4 = 0.625.
        /// </summary>
        public void SetCurrentProgress()
        {
            float currentProgress = 0;
            foreach (var img in Contents.UsedPictureSet.Pictures)
            {
                var saveGameInfo = SavedGames.Utils.SavedGamesLoader.Find(img, Difficulty, IsRotation);
                if (saveGameInfo != null)
                {
                    currentProgress += saveGameInfo.progress;  
                }
            }
            RewardProgress = (currentProgress / (Contents.UsedPictureSet.Size * CompletedPersent * persentMaxReward()));
            RewardProgress = RewardProgress>1 ? 1 : RewardProgress;
            
            CurrentProgress = (currentProgress / Contents.UsedPictureSet.Size);
            TargetProgress = (currentProgress / (Contents.UsedPictureSet.Size * CompletedPersent));
            TargetProgress = TargetProgress>1 ? 1 : TargetProgress;
            // Rewards are judged against TargetProgress, not CurrentProgress. This call also
            // recomputes IsFinished.
            GiveAvailableRewards(TargetProgress);
        }

        /// <summary>
        /// Advances only after the current picture's save is both completed and at full progress.
        /// Moving past the last picture clamps the index and clears IsExistAvailablePicture through
        /// the CurrentPicture setter. IsFinished changes only when UpdateStateEvent next runs.
        /// </summary>
        public void NextPicture()
        {
            var saveGameInfo = SavedGames.Utils.SavedGamesLoader.Find(Contents.GetCurrentPicture, Difficulty, IsRotation);
            if (saveGameInfo != null && saveGameInfo.completed && saveGameInfo.progress>=1)
            {
                Contents.CurrentPicture++;
            }
        }

        /// <summary>Gives the leaderboard reward once; coins and magnets are not part of this code, so it is logged.</summary>
        public void GetRewardForCompetition(int countMoney, int countMagnet)
        {
            if (!competitionRewardIsReceived)
            {
                competitionRewardIsReceived = true;
                Debug.Log("Competition reward: " + countMoney + " coins, " + countMagnet + " magnets");
            }
        }
        
        /// <summary>
        /// The getter can change state. With 100 pieces per picture and CurrentPicture 2: a
        /// CountPiecies of 250 gives 50, a CountPiecies of 450 gives 250 capped to 100, and a
        /// CountPiecies of 150 gives -50, which raises CountPiecies to 200 and returns 0.
        /// </summary>
        public int AvailblePiecesForCurrentImg
        {
            get
            {
                int     piecesCount = GameState._GetNumbersPiecesCount(Difficulty);
                int     availble    = CountPiecies - piecesCount * Contents.CurrentPicture;
                availble = availble > piecesCount ? piecesCount : availble;
                if (availble < 0)
                {
                    CountPiecies += Math.Abs(availble);
                    availble = 0;
                }
                return availble;
            }
        }

        public int DifficultyValue
        {
            get
            {
                return GameState._GetNumbersPiecesCount(Difficulty);
            }
        }

        public void SendNotification()
        {
            // Passes Task.EndWaitTask, which stays DateTime.MinValue until Task.WaitNextTask has
            // run.
            NotificationHelper.ShowNotification(Task.EndWaitTask, idNotification, Texts.NotificationMessage, false, "notification");
        }

        public void CancelNotification()
        {
            // Uses the same arguments as SendNotification, including idNotification.
            NotificationHelper.CancelNotification(Task.EndWaitTask, idNotification, Texts.NotificationMessage, false, "notification");
        }
        
    }
}
