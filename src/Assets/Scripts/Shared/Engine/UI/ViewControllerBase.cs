using System;
using Game.UI;
using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
    /// <summary>
    /// A screen: its view object under the UI root and the steps NavigationController runs on it. OnViewCreation and
    /// OnViewConstructed run once, on the first show; PrepareViewBeforeShow and ShowView on every show;
    /// PrepareViewBeforeHide before every hide and before removal; DisposeView on removal.
    /// </summary>
    public abstract class ViewControllerBase
    {
        /// <summary>The UI root every view is added under (set by the scene before any controller is made).</summary>
        protected static Component m_uiRoot { get { return ServiceLocator.RootGameObject.transform; } }

        /// <summary>The view, made from its prefab by the subclass constructor.</summary>
        protected GameObject viewObject;

        /// <summary>Every subclass passes its own type; controllers are told apart by instance, so it is not kept.</summary>
        protected ViewControllerBase(Type type)
        {
        }

        public GameObject ViewObject { get { return viewObject; } }

        /// <summary>Set by NavigationController once OnViewCreation and OnViewConstructed have run.</summary>
        internal bool IsConstructed { get; set; }

        public virtual void OnViewCreation()
        {
        }

        public virtual void OnViewConstructed()
        {
        }

        public virtual void PrepareViewBeforeShow()
        {
        }

        public virtual void ShowView()
        {
            viewObject.SetActive(true);
        }

        public virtual void PrepareViewBeforeHide()
        {
        }

        /// <summary>The device's Back key; the base does nothing (subclasses close themselves).</summary>
        public virtual void HandleBackAction()
        {
        }

        /// <summary>Destroys the view at the end of the frame, so a subclass may still use it after calling this.</summary>
        public virtual void DisposeView()
        {
            UnityEngine.Object.Destroy(viewObject);
        }
    }
}
