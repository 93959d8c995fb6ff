using System;
using UnityEngine;

/// <summary>
/// An outside SDK brought in by its prefab; the prefab is loaded only when Init runs.
/// </summary>
public class ExternalSDKFeature : IFeature
{
    Action initDelegate;

    /// <summary>
    /// Never set: FeatureManager.InstantiateSdk assigns the instance to its own parameter.
    /// </summary>
    public GameObject SdKStorage { get; }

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
