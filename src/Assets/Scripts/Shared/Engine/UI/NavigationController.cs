using System.Collections;
using System.Collections.Generic;
using Game.UI;

namespace Assets.Scripts.Shared.Engine.UI
{
    /// <summary>
    /// The stack of screens. A plain push hides the screen below; a pop-up leaves it visible underneath. Either way
    /// the screen below gets PrepareViewBeforeHide, and PrepareViewBeforeShow + ShowView again when it is on top
    /// once more. A screen whose view is gone (its scene was unloaded) is dropped without further calls.
    /// </summary>
    public static class NavigationController
    {
        private static readonly List<ViewControllerBase> stack = new List<ViewControllerBase>();

        /// <summary>The screen on top, or null.</summary>
        public static ViewControllerBase TopController
        {
            get
            {
                stack.RemoveAll(c => c.ViewObject == null);
                return stack.Count > 0 ? stack[stack.Count - 1] : null;
            }
        }

        public static void PushViewController(ViewControllerBase controller)
        {
            push(controller, false);
        }

        public static void PushViewControllerPopUp(ViewControllerBase controller)
        {
            push(controller, true);
        }

        /// <summary>A plain push at the next frame.</summary>
        public static void PushViewControllerInNextFrame(ViewControllerBase controller)
        {
            UIManager.RunCoroutine(pushInNextFrame(controller));
        }

        /// <summary>Removes every screen, then pushes this one.</summary>
        public static void PushViewControllerToRoot(ViewControllerBase controller)
        {
            PopToRootController();
            PushViewController(controller);
        }

        /// <summary>Removes the top screen and shows the one below; throws when there is none.</summary>
        public static void PopViewController()
        {
            ViewControllerBase top = TopController;
            if (top == null)
            {
                throw new System.InvalidOperationException("No screen to pop");
            }
            stack.Remove(top);
            top.PrepareViewBeforeHide();
            top.DisposeView();
            if (TopController != null)
            {
                show(TopController);
            }
        }

        /// <summary>Removes every screen (the root is the empty stack under the first one).</summary>
        public static void PopToRootController()
        {
            while (TopController != null)
            {
                ViewControllerBase top = TopController;
                stack.Remove(top);
                top.PrepareViewBeforeHide();
                top.DisposeView();
            }
        }

        private static void push(ViewControllerBase controller, bool popUp)
        {
            ViewControllerBase below = TopController;
            if (below != null)
            {
                below.PrepareViewBeforeHide();
                if (!popUp)
                {
                    below.ViewObject.SetActive(false);
                }
            }
            stack.Add(controller);
            show(controller);
        }

        private static void show(ViewControllerBase controller)
        {
            if (!controller.IsConstructed)
            {
                controller.IsConstructed = true;
                controller.OnViewCreation();
                controller.OnViewConstructed();
            }
            controller.PrepareViewBeforeShow();
            controller.ShowView();
        }

        private static IEnumerator pushInNextFrame(ViewControllerBase controller)
        {
            yield return null;
            PushViewController(controller);
        }
    }
}
