/*
 * Moves the main scroll view between its resting position and a raised position with a
 * SpringPanel, and, once scrolling stops, flips the arrow and sets the localized label to match
 * where the view ended up. Init must run first, since every other method uses the references it
 * stores. The label text is picked from textDownPartState, which only OnStopScroll changes.
 */
using SmartLocalization;
using UnityEngine;

namespace Game.UI
{
    public class PlayScrollHelper : MonoBehaviour
    {
        
        #region const
        private Vector3 DefaultState = new Vector3(0,0,0);
        #endregion
        
        private SpringPanel _springPanel;
        private UIScrollView _mainScrollView;
        
        private UI2DSprite _arrow; 
        private UILabel _textDownpart;
      
        private GameObject _btnSettings;
        
        public enum TEXT_DOWN_PART_STATE 
        {
            TEXT_BUTTON_CLOSE_MY_COLLECTION,
            TEXT_BUTTON_OPEN_MY_COLLECTION,
        }
        
        
        private TEXT_DOWN_PART_STATE textDownPartState = TEXT_DOWN_PART_STATE.TEXT_BUTTON_OPEN_MY_COLLECTION;
        
        public void Init(UIScrollView mainScrollView, UI2DSprite arrow, UILabel textDownpart, GameObject btnSettings)
        {
            _mainScrollView = mainScrollView;
            _arrow = arrow;
            _textDownpart = textDownpart;
            // Reuse the scroll view's SpringPanel, or add one if it has none, because
            // springPanelMove writes to it directly.
            _springPanel = _mainScrollView.GetComponent<SpringPanel>();
            _btnSettings = btnSettings;
            if (_springPanel == null)
            {
                _springPanel = _mainScrollView.gameObject.AddComponent<SpringPanel>();
            }
        }

        public void ChangeStateMainScroll()
        {
            // At or above SizeSpring the view goes back to zero; anywhere below, it is raised. On
            // a smartphone, y = 785 goes to 0 and y = 400 goes to 785.
            if(_mainScrollView.transform.localPosition.y >= SizeSpring)
            {
                springPanelMove(DefaultState);
            }
            else
            {
                springPanelMove(new Vector3(0,SizeSpring,0)); 
            }
        }
          
        public void SpringPanelDefaultState()
        {
            springPanelMove(DefaultState);
        }
        
        public void OnStopScroll()
        {
            // Uses the same threshold as ChangeStateMainScroll, so the label and arrow follow
            // where the view stopped, not which button was pressed.
            if(_mainScrollView.transform.localPosition.y >= SizeSpring)
            {
                textDownPartState = TEXT_DOWN_PART_STATE.TEXT_BUTTON_CLOSE_MY_COLLECTION;
                UpdateTextDownPart(null);
               
                _arrow.flip = UIBasicSprite.Flip.Vertically;
                _arrow.Update(); //таким образом обновить флип
            }
            else
            {
                textDownPartState = TEXT_DOWN_PART_STATE.TEXT_BUTTON_OPEN_MY_COLLECTION;
                UpdateTextDownPart(null);
               
                _arrow.flip = UIBasicSprite.Flip.Nothing;
                _arrow.Update();
            }
        }
        
        private void springPanelMove(Vector3 pos)
        {
            _springPanel.target = pos;
            _springPanel.strength = 9;
            // Enabling the panel after setting the target and strength starts the spring toward
            // the target.
            _springPanel.enabled = true;
        }

        public static int SizeSpring
        {
            get
            {
                // The same height is both the raise target and the threshold: 785 on smartphones,
                // 1068 otherwise.
                return ScreenSizeHelper.isSmartphone() ? 785 : 1068;
            }
        }

        /// <summary>
        /// The argument is ignored; the text comes only from textDownPartState. The parameter lets
        /// the method subscribe to language-change events.
        /// </summary>
        public void UpdateTextDownPart(LanguageManager lan)
        {
            string text;
            switch (textDownPartState)
            {
                case TEXT_DOWN_PART_STATE.TEXT_BUTTON_OPEN_MY_COLLECTION:
                default:
                    text = LanguageManager.Instance.GetTextValue("PlayPackageView.BackgroundHolderOtherPackages.Header_Key");
                    break;
                case TEXT_DOWN_PART_STATE.TEXT_BUTTON_CLOSE_MY_COLLECTION:
                    text = LanguageManager.Instance.GetTextValue("PlayPackageView.BackgroundHolderOtherPackages.Header_Key1");
                    break;
            }

            _textDownpart.text = text;
        }
    }
}
