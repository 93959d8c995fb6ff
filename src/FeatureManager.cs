/*
 * Chooses which external SDK prefabs to spawn for the build flavor set in the Inspector, and
 * registers one feature object per SDK in a shared static dictionary. Start waits one fixed
 * update, publishes the instance, fills the dictionary from the flavor's setup method, calls Init
 * on every entry and only then copies the flavor into the static version field. Each feature
 * carries a closure that loads its prefab from Resources and instantiates it when invoked.
 * ExecuteInEditMode makes Start run in the editor as well as in play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FeatureManager : MonoBehaviour
{
    public enum AVAILABLE_SDK
    {
        VUNGLE,
        ADCOLONY,
        ONE_SIGNAL,
        NICE_ADVT_SDK,
        APP_FLYER,
        FLURRY,
        ADMOB,
        ADS_MANAGER,
        VIDEO_REWARDED_UPDATER,
        ISTATA
    }
    
    /// <summary>
    /// Shared across instances and never cleared here, and AddFeature uses Add, so each key can be
    /// registered only once.
    /// </summary>
    public static Dictionary<AVAILABLE_SDK, IFeature> UsedFeature = new Dictionary<AVAILABLE_SDK, IFeature>();
    /// <summary>
    /// SetCurrentVersion needs this set, which happens only after Start's first fixed-update wait.
    /// </summary>
    public static FeatureManager sharedInstance;

    public enum AVAILABLE_VERSIONS
    {
        COOL_JIGSAW_PUZZLES_ANDROID,
        COOL_JIGSAW_PUZZLES_IOS,
        COOL_JIGSAW_PUZZLES_AMAZON
    }

    public static AVAILABLE_VERSIONS CurrentPuzzlesVersion;
    [SerializeField]
    private AVAILABLE_VERSIONS CurrentVersion;
    public bool ShowBanner;

    IEnumerator Start()
    {        
        yield return new WaitForFixedUpdate();
        sharedInstance = this;

        _prepareFeatureList();

        _initialization();
        // Published after all Init calls, so code reading CurrentPuzzlesVersion during Init still
        // sees the earlier value, which is COOL_JIGSAW_PUZZLES_ANDROID on a first run.
        CurrentPuzzlesVersion = CurrentVersion;
    }

    public static void SetCurrentVersion(AVAILABLE_VERSIONS version)
    {
        // Updates both copies but does not rebuild UsedFeature, so the features chosen at Start
        // stay in place.
        CurrentPuzzlesVersion = sharedInstance.CurrentVersion = version;
    }

    private void _prepareFeatureList()
    {
        // There is no default branch, so any other value leaves the dictionary empty.
        switch (CurrentVersion)
        {
            case AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_IOS:
                SetupCoolJigsawPuzzlesIos();
                break;
            case AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_ANDROID:
                SetupCoolJigsawPuzzlesAndroid();
                break;
            case AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_AMAZON:
                SetupCoolJigsawPuzzlesAmazon();
                break;
           
        }
    }

    #region Setup Version Features
    private void SetupCoolJigsawPuzzlesIos()
    {
        AddFeature(AVAILABLE_SDK.VUNGLE);
        AddFeature(AVAILABLE_SDK.ADCOLONY);
        AddFeature(AVAILABLE_SDK.ADS_MANAGER);
        AddFeature(AVAILABLE_SDK.VIDEO_REWARDED_UPDATER);
    }

    private void SetupCoolJigsawPuzzlesAndroid()
    {
        AddFeature(AVAILABLE_SDK.VUNGLE);
        AddFeature(AVAILABLE_SDK.ADCOLONY);
        AddFeature(AVAILABLE_SDK.ADS_MANAGER);
        AddFeature(AVAILABLE_SDK.VIDEO_REWARDED_UPDATER);
    }

    private void SetupCoolJigsawPuzzlesAmazon()
    {
        AddFeature(AVAILABLE_SDK.ADCOLONY);
        AddFeature(AVAILABLE_SDK.FLURRY);
        AddFeature(AVAILABLE_SDK.ADS_MANAGER);
        AddFeature(AVAILABLE_SDK.VIDEO_REWARDED_UPDATER);
    }
    #endregion

    #region GetSomeExternalSDK
    private ExternalSDKFeature GetExternalSDKFeature(AVAILABLE_SDK CurrentSdk)
    {
        string path = string.Empty;

        switch (CurrentSdk)
        {
            case AVAILABLE_SDK.ONE_SIGNAL:
                path = "Prefabs/PushController";
                break;
            case AVAILABLE_SDK.NICE_ADVT_SDK:
                path = "Prefabs/NiceSdkBanner";
                break;
            case AVAILABLE_SDK.VUNGLE:
                path = "Prefabs/Vungle";
                break;
            case AVAILABLE_SDK.APP_FLYER:
                path = "Prefabs/AppsFlyer";
                break;
            case AVAILABLE_SDK.FLURRY:
                path = "Prefabs/FlurryReporter";
                break;
            case AVAILABLE_SDK.ADMOB:
                path = "Prefabs/AdMob";
                break;
            case AVAILABLE_SDK.ADS_MANAGER:
                path = "Prefabs/AdsManager";
                break;
            case AVAILABLE_SDK.ADCOLONY:
                path = "Prefabs/AdColony";
                break;
            case AVAILABLE_SDK.VIDEO_REWARDED_UPDATER:
                path = "Prefabs/VideoRewardedUpdate";
                break;
            case AVAILABLE_SDK.ISTATA:
                path = "Prefabs/Istata";
                break;
            // Every declared SDK has a case, so only a value outside the enum reaches here and
            // yields a null feature.
            default:
                path = string.Empty;
                break;
        }

        return GenerateExternalSDKFeature(path);
    }

    private ExternalSDKFeature GenerateExternalSDKFeature(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        ExternalSDKFeature sdkFeature = new ExternalSDKFeature();

        // The closure captures path and the new feature, so nothing is loaded until the closure is
        // invoked.
        sdkFeature.InitDelegate(() => InstantiateSdk(path, sdkFeature));

        return sdkFeature;
    }

    private void InstantiateSdk(string path, ExternalSDKFeature sdkFeature)
    {
        // A missing resource leaves SdKStorage unset, and an asset that is not a GameObject stores
        // null through the as cast.
        if (Resources.Load(path) != null)
        {
            sdkFeature.SdKStorage = Instantiate(Resources.Load(path)) as GameObject;
        }
    }
    #endregion
    #region Inits,Does,etc

    private void _initialization()
    {
        foreach (IFeature feature in UsedFeature.Values)
        {
            // The setup methods only add SDKs that have a path, so no value here is null.
            feature.Init();
        }
    }

    private void AddFeature(AVAILABLE_SDK sdk)
    {
        UsedFeature.Add(sdk, GetExternalSDKFeature(sdk));
    }
    #endregion
}
