using Assets.Scripts.Shared.Engine.UI;
using Game.UI;

namespace Assets.Scripts.Popup
{
    /// <summary>The full-screen popup shown over the menu when it opens: the news, once per install.</summary>
    public static class StandardPopUp
    {
        /// <summary>True when a popup was shown (the menu is on top and the news was not shown yet).</summary>
        public static bool ShowFullScreenPopUp()
        {
            var menu = NavigationController.TopController as PlayPackageViewController;
            if (menu == null || SettingsManager.GetBoolean(SettingsManager.PopUpNewsShowed))
            {
                return false;
            }
            menu.ShowPopUpNews();
            return true;
        }
    }
}
