/*
 * Builds the special event screen under the UI root: the constructor loads the prefab and takes
 * the active event, and OnViewCreation fills in the texts and reward items, then hooks up the
 * leaderboard for a competition. OnTableReady redraws the whole table, first with the rows already
 * held and again each time the records manager raises it. DisposeView releases the reward items
 * and the records manager.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>Widgets of the special event screen.</summary>
    public class SpecialEventView : ViewBase
    {
        public GameObject btnClose;
        public UILabel labelName;
        public UILabel labelProgress;
        public UIGrid rewards;
        public UITable tableRecords;
    }

    /// <summary>
    /// The special event's screen: its name, progress (pieces), rewards and, for a competition, the leaderboard by
    /// reward group. Once the competition is over, the player's place gives its group's reward. Close and Back pop it.
    /// </summary>
    public class SpecialEventViewController : ViewControllerBase
    {
        private readonly SpecialEventView view;
        private readonly SpecialEvent specialEvent;
        /// <summary>
        /// Kept so DisposeView can dispose each reward item this screen created.
        /// </summary>
        private readonly List<SpecialEventRewardItem> items = new List<SpecialEventRewardItem>();

        public SpecialEventViewController() : base(typeof(SpecialEventViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.SPECIAL_EVENT_VIEW));
            view = viewObject.GetComponent<SpecialEventView>();
            ManagerSpecialEvents.Instance.TrackSpecialEvent();
            specialEvent = ManagerSpecialEvents.Instance.ActiveEvent;
        }

        public override void OnViewCreation()
        {
            view.labelName.text = specialEvent.Texts.Name;
            // Reads as current over target; for example, 3 of 10 pieces gives "3/10".
            view.labelProgress.text = specialEvent.CountPiecesTargetProgress + "/" + specialEvent.MaxCountPiecesTarget;
            foreach (RewardSpecialEvent reward in specialEvent.ListReward)
            {
                var item = add(view.rewards, PrefabsManager.PREFABS_FEATURES.SPECIAL_EVENT_REWARD_ITEM).GetComponent<SpecialEventRewardItem>();
                // The grid's Reposition is handed over so the item can lay out the grid again.
                item.Init(reward, view.rewards.Reposition);
                item.RewardDone();
                items.Add(item);
            }
            ManagerSpecialEvents.Instance.SaveInXML();
            if (specialEvent.IsCompetition)
            {
                SpecialEventTableRecordsManager records = SpecialEventTableRecordsManager.Instance;
                records.Init(specialEvent.ServerIdEvent);
                records.OnTableReady = OnTableReady;
                // Drawn at once from the rows held now; the handler set above redraws it whenever
                // the manager reports the table again.
                OnTableReady(records.GetTableRecord());
            }
        }

        public override void PrepareViewBeforeShow()
        {
            UIEventListener.Get(view.btnClose).onClick = go => HandleBackAction();
        }

        public override void PrepareViewBeforeHide()
        {
            // Cleared on hide so the button of a hidden screen no longer pops anything.
            UIEventListener.Get(view.btnClose).onClick = null;
        }

        public override void HandleBackAction()
        {
            NavigationController.PopViewController();
        }

        public override void DisposeView()
        {
            items.ForEach(item => item.Dispose());
            // Disposed whether or not the event is a competition.
            SpecialEventTableRecordsManager.Instance.Dispose();
            base.DisposeView();
        }

        /// <summary>The rows under a header per reward group ("place. name score").</summary>
        private void OnTableReady(List<SpecialEventRowTable> rows)
        {
            // Every existing row and header is removed first, so a redraw does not add to the last
            // one; the children are copied into a list before they are destroyed.
            view.tableRecords.transform.Cast<Transform>().ToList().ForEach(NGUITools.Destroy);
            SpecialEventTableRecordsManager records = SpecialEventTableRecordsManager.Instance;
            SpecialEventNameRewardGroup shown = null;
            for (int i = 0; i < rows.Count; i++)
            {
                // Row i is place i + 1, and a header goes in only when the place's group differs
                // from the last one shown. For example, if places 1 to 3 are in one group and
                // places 4 to 10 in another, headers come before rows 1 and 4. A place with no
                // group gets no header.
                SpecialEventNameRewardGroup group = records.FindGroup(i + 1);
                if (group != null && group != shown)
                {
                    shown = group;
                    add(view.tableRecords, PrefabsManager.PREFABS_FEATURES.SPECIAL_EVENT_HEADER_ROW).GetComponent<SpecialEventHeaderRow>().Init(group.Name, group.CountMoney, group.CountMagnet);
                }
                // Each row reads place, dot, name and score, separated by spaces.
                add(view.tableRecords, PrefabsManager.PREFABS_FEATURES.SPECIAL_EVENT_ROW).GetComponent<UILabel>().text = (i + 1) + ". " + rows[i].Name + " " + rows[i].Score;
            }
            view.tableRecords.Reposition();
            // The player's own place is looked up only once the event's dates are over.
            if (!specialEvent.isDateActive())
            {
                records.FindYourself();
            }
        }

        private static GameObject add(Component parent, PrefabsManager.PREFABS_FEATURES prefab)
        {
            return NGUITools.AddChild(parent.gameObject, PrefabsManager.LoadPrefab(prefab));
        }
    }
}
