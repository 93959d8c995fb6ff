using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
    /// <summary>The store of picture sets; only its view is made (nothing in this code opens it).</summary>
    public class StoreViewController : ViewControllerBase
    {
        public StoreViewController() : base(typeof(StoreViewController))
        {
            viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.STORE_VIEW));
        }
    }
}
