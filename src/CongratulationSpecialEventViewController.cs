/*
 * Shows the special event congratulation popup. The constructor instantiates its prefab under the
 * UI root. Each show writes the difficulty into the message and binds overlay, close and quit to
 * the inherited close handler, and each hide unbinds them. Back uses that same close path with no
 * sender.
 */
using DLC;

public class CongratulationSpecialEventViewController : CongratulationsViewControllerBase
{
    #region Private_Fields
    private CongratulationSpecialEventView _congratulationView;
    #endregion

    #region Constructor
    public CongratulationSpecialEventViewController() : base(typeof(CongratulationSpecialEventViewController))
    {
        viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.CONGRATULATION_SPECIAL_EVENT_VIEW));
        _congratulationView = viewObject.GetComponent<CongratulationSpecialEventView>();
    }
    #endregion

    #region Overridden_Methods
    public override void OnViewCreation()
    {
        base.OnViewCreation();
    }

    public override void HandleBackAction()
    {
        base.HandleBackAction();
        OnCloseButtonClicked(null);
    }

    public override void PrepareViewBeforeShow()
    {
        base.PrepareViewBeforeShow();

        string text = Constants.SPECIAL_EVENT_MSG_CONGRATULATION_FINISHED_PICTURE;        
        // Replace swaps every "0" character in the message for the active event's DifficultyValue,
        // so with DifficultyValue 4 each "0" reads "4". This requires ActiveEvent to be set
        // whenever the popup is shown.
        _congratulationView.labelMsgCongratulation.text = text.Replace("0", ManagerSpecialEvents.Instance.ActiveEvent.DifficultyValue.ToString());        

        UIEventListener.Get(_congratulationView.btnOverlay).onClick = OnCloseButtonClicked;
        // Close is shown and Done hidden, so the only exits are overlay, close and quit, which all
        // run the same handler.
        _congratulationView.btnClose.gameObject.SetActive(true);
        _congratulationView.btnDone.gameObject.SetActive(false);
        UIEventListener.Get(_congratulationView.btnClose).onClick = OnCloseButtonClicked;        
        UIEventListener.Get(_congratulationView.btnQuit).onClick = OnCloseButtonClicked;
    }

    public override void PrepareViewBeforeHide()
    {
        base.PrepareViewBeforeHide();

        UIEventListener.Get(_congratulationView.btnOverlay).onClick = null;        
        UIEventListener.Get(_congratulationView.btnClose).onClick = null;        
        UIEventListener.Get(_congratulationView.btnQuit).onClick = null;
    }
    #endregion
}
