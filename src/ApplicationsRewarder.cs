/*
 * Grants a one-time reward for installing a promoted app. Whenever the app resumes or the menu
 * scene loads, it checks whether the app under the saved key is installed and its section not yet
 * rewarded. If so, it marks the section rewarded, flags the last clicked picture set as opened,
 * and clears the saved values.
 */
using DLC;
using UnityEngine;
using UnityEngine.SceneManagement;
using DLC.Scam;

public class ApplicationsRewarder : MonoBehaviour {

	/// <summary>
	/// Subscribed here and removed in OnDestroy, so the static scene event holds no destroyed
	/// component.
	/// </summary>
	void Awake()
	{
        SceneManager.sceneLoaded += onSceneLoaded;
	}

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= onSceneLoaded;
    }

    void OnApplicationPause( bool pause )
	{
		if(!pause) {
			checkAppInstalled();
		}
	}
    void checkAppInstalled()
    {
        var savedAppKey = SettingsManager.GetString(SettingsManager.SavedAppKey, string.Empty);

        if (!string.IsNullOrEmpty(savedAppKey) && Content.Instance.ApplicationSections.ContainsKey(savedAppKey))
        {
            if (!Content.Instance.ApplicationSections[savedAppKey].Rewarded && PackageWatcher.IsAppInstalled(savedAppKey))
            {
                if (!string.IsNullOrEmpty(SettingsManager.LastClickedPackageCode))
                {
                    Content.Instance.ApplicationSections[savedAppKey].Rewarded = true;

                    var set = Content.GetPictureSet(SettingsManager.GetString(SettingsManager.LastClickedPackageCode, string.Empty));
                    if (set != null) set.PackageOpened = true;

                    // Clearing both saved values before saving makes later checks stop at the
                    // empty-key test.
                    SettingsManager.SetString(SettingsManager.SavedAppKey, string.Empty);
                    SettingsManager.SetString(SettingsManager.LastClickedPackageCode, string.Empty);

                    ContentLoader.Save();
                }
            }
        }
    }

    void onSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (scene.name.Equals(URLManager.MENU_SCENE))
        {
            checkAppInstalled();
        }

    }
}
