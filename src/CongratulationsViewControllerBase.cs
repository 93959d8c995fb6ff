using System;
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

/// <summary>Base of the congratulation popups.</summary>
public class CongratulationsViewControllerBase : ViewControllerBase
{
    protected CongratulationsViewControllerBase(Type type) : base(type)
    {
    }

    /// <summary>Closes the popup (sender may be null).</summary>
    protected void OnCloseButtonClicked(GameObject sender)
    {
        NavigationController.PopViewController();
    }
}
