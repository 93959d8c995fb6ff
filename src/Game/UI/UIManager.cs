using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using DLC.Downloader;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// The menu scene's UI services: the loading overlay, the Back key (to the top screen's HandleBackAction) and
    /// widget measures in screen pixels. Added to GameManager's object, which calls Init.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;
        private GameObject loadingOverlay;
        /// <summary>Bumped by every show and hide, so a pending delayed hide started before yields to them.</summary>
        private int loadingVersion;

        public static bool IsLoadingViewShown
        {
            get { return instance != null && instance.loadingOverlay.activeSelf; }
        }

        public void Init()
        {
            instance = this;
            loadingOverlay = NGUITools.AddChild(ServiceLocator.RootGameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.LOADING_OVERLAY_VIEW));
            loadingOverlay.SetActive(false);
        }

        public void Dispose()
        {
            NGUITools.Destroy(loadingOverlay);
            instance = null;
        }

        void Update()
        {
            ViewControllerBase top = NavigationController.TopController;
            if (Input.GetKeyDown(KeyCode.Escape) && top != null)
            {
                top.HandleBackAction();
            }
        }

        /// <summary>Runs a coroutine on the menu's UIManager.</summary>
        public static Coroutine RunCoroutine(IEnumerator routine)
        {
            return instance.StartCoroutine(routine);
        }

        public static void ShowLoadingView()
        {
            setLoading(true);
        }

        public static void HideLoadingView()
        {
            setLoading(false);
        }

        public static void HideLoadingViewWithDelay(float seconds)
        {
            int version = instance.loadingVersion;
            RunCoroutine(instance.hideWhen(() => false, seconds, null, version));
        }

        /// <summary>
        /// Shows the loading view while MonoDownloader works, at most timeout seconds (then onTimeout); a show or hide by
        /// the caller's own completion takes over.
        /// </summary>
        public static void ShowLoadingWhileMonoDownloading(float timeout = 40f, Action onTimeout = null)
        {
            ShowLoadingView();
            RunCoroutine(instance.hideWhen(() => !MonoDownloader.Instance.IsDownloading, timeout, onTimeout, instance.loadingVersion));
        }

        /// <summary>Shows the loading view until every item's texture is loaded, at most timeout seconds (then onTimeout).</summary>
        public static void ShowLoadingWhileCoversLoaded(float timeout, Action onTimeout, List<IHaveTexture> items)
        {
            ShowLoadingView();
            RunCoroutine(instance.hideWhen(() => items.All(i => i.TextureLoaded()), timeout, onTimeout, instance.loadingVersion));
        }

        /// <summary>Shows the loading screen with the operation's progress until it is done (a scene load ends this scene).</summary>
        public static void StartShowingAsyncOperationProgress(AsyncOperation operation)
        {
            LoadingView view = NGUITools.AddChild(ServiceLocator.RootGameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.LOADING_VIEW)).GetComponent<LoadingView>();
            view.Init();
            RunCoroutine(showProgress(operation, view));
        }

        public static void ShowGameObsoletePopUp()
        {
            var loc = SmartLocalization.LanguageManager.Instance;
            NavigationController.PushViewControllerPopUp(new PopUpOKViewViewController(loc.GetTextValue("PopUp.GameObsolete.Title"), loc.GetTextValue("PopUp.GameObsolete.Message")));
        }

        /// <summary>Long side over short side of the screen.</summary>
        public static float GetScreenAspectRatio()
        {
            return (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        }

        public static Vector2 WidgetSizeInScreenSpace(UIRect widget)
        {
            Vector3[] corners = WidgetCornersInScreenSpace(widget);
            return new Vector2(corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }

        /// <summary>
        /// Bottom-left, top-left, top-right, bottom-right in screen pixels (origin bottom-left): the widget's rectangle
        /// around its position under the UI root, whose centre is the screen's (one UI unit is one pixel).
        /// </summary>
        public static Vector3[] WidgetCornersInScreenSpace(UIRect widget)
        {
            UIWidget w = widget as UIWidget;
            Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f);
            for (Transform t = widget.transform; t != null && t.gameObject != ServiceLocator.RootGameObject; t = t.parent)
            {
                centre += t.localPosition;
            }
            float halfWidth = w != null ? w.width / 2f : 0f, halfHeight = w != null ? w.height / 2f : 0f;
            return new[]
            {
                centre + new Vector3(-halfWidth, -halfHeight), centre + new Vector3(-halfWidth, halfHeight),
                centre + new Vector3(halfWidth, halfHeight), centre + new Vector3(halfWidth, -halfHeight)
            };
        }

        private static void setLoading(bool shown)
        {
            instance.loadingVersion++;
            instance.loadingOverlay.SetActive(shown);
        }

        private IEnumerator hideWhen(Func<bool> done, float timeout, Action onTimeout, int version)
        {
            float end = Time.time + timeout;
            while (!done() && Time.time < end)
            {
                yield return null;
            }
            bool timedOut = !done();
            if (version == loadingVersion)
            {
                HideLoadingView();
            }
            if (timedOut && onTimeout != null)
            {
                onTimeout();
            }
        }

        private static IEnumerator showProgress(AsyncOperation operation, LoadingView view)
        {
            while (!operation.isDone)
            {
                view.SetProgress(operation.progress);
                yield return null;
            }
            NGUITools.Destroy(view.gameObject);
        }
    }
}
