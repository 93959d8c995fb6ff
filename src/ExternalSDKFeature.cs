using System;
using UnityEngine;

/// <summary>
/// An outside SDK brought in by its prefab; the prefab is loaded only when Init runs.
/// </summary>
public class ExternalSDKFeature : IFeature
{
    Action initDelegate;

    /// <summary>
    /// The instance of the prefab, set by FeatureManager.InstantiateSdk when Init runs.
    /// </summary>
    public GameObject SdKStorage { get; set; }

    public void InitDelegate( Action initDelegate )
    {
        this.initDelegate = initDelegate;
    }

    public void Init()
    {
        if (initDelegate != null)
        {
            initDelegate();
        }
    }
}
