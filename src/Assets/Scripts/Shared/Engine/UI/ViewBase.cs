using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
    /// <summary>
    /// The component on a screen's prefab root that holds its widgets; its controller fetches it with GetComponent.
    /// </summary>
    public class ViewBase : MonoBehaviour
    {
    }
}
