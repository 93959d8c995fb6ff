using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Sits on the scene's UI root and publishes it: every view and banner is added under RootGameObject.
    /// </summary>
    public class ServiceLocator : MonoBehaviour
    {
        public static GameObject RootGameObject;

        void Awake()
        {
            RootGameObject = gameObject;
        }
    }
}
