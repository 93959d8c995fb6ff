/*
 * Prepares local content at app start. Awake sets up the loading view and language and runs each
 * one-time cleanup behind its own settings flag. Start counts the run and parses the bundled
 * starting-sets config. When stored content is empty or not current for packagesVersion, it copies
 * every bundled picture set and background into place and registers them along with sections and
 * networks. startGame then recopies missing files for bundled sets and backgrounds, saves
 * ContentLoader and loads the menu scene while showing progress.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DLC;
using Assets.Scripts.Shared;
using Game.UI;

public class ImagesSaver : MonoBehaviour
{
    LoadingView loadingView;
    [SerializeField] private int packagesVersion;
    /// <summary>
    /// Replaced in Start by the parsed bundled config; it is both the list to copy and the record
    /// of which missing sets and backgrounds can be restored.
    /// </summary>
    private Content precompiledContent = new Content();

    void Awake()
    {
        loadingView = FindObjectOfType<LoadingView>();
        loadingView.Init();
        DLC.Localization.SmartLocalizationManager.ChangeSystemLanguage();
        deleteBadPackages();
        deleteOldMusic();
    }

    private void deleteBadPackages()
    {
        // The flag is set only after the cleanup returns, so a cleanup that throws runs again on
        // the next start.
        if (!SettingsManager.GetBoolean(SettingsManager.IsDeletedBadPackages))
        {
            UserXMLFixer.ClearBadPackagesFromXml();
            SettingsManager.SetBoolean(SettingsManager.IsDeletedBadPackages, true);
        }
    }

    private void deleteOldMusic()
    {
        if (!SettingsManager.GetBoolean(SettingsManager.IsDeletedOldMusic))
        {
            UserXMLFixer.DeleteOldMusic();
            SettingsManager.SetBoolean(SettingsManager.IsDeletedOldMusic, true);
        }
    }

    void Start()
    {
        counterRunApps();
        ContentLoader.Init();
        var startingSetsConfigTextAsset = Resources.Load<TextAsset>(URLManager.StartingSetsConfigPath);
        precompiledContent = DLC.Marshalling.ContentStoreParser.Parse(startingSetsConfigTextAsset.text, precompiledContent);
        // Both branches end in startGame, so verification and the menu load happen on every start.
        if (Content.IsEmpty || !SettingsManager.isPackagesInActualState(packagesVersion))
            StartCoroutine(copyFiles());
        else
            StartCoroutine(startGame());
    }

    private IEnumerator copyFiles()
    {
        foreach (var pictureSet in precompiledContent.PictureSets.Values)
        {
            // Each copy is awaited before the next starts, so files are read one at a time.
            yield return StartCoroutine(copyPrepackagedPictureSet(pictureSet));
            // A set is marked AVAILABLE only after the copy of both orientations of every picture
            // has run; startGame's check marks a set with a file missing NOT_DOWNLOADED again.
            pictureSet.Status = PictureSetStatus.AVAILABLE;
            Content.AddPrepackagedPictureSet(pictureSet);
        }

        foreach (var background in precompiledContent.GameBackgrounds.Values)
        {
            yield return StartCoroutine(copyPrepackagedBackgroundSet(background));
            Content.AddBackground(background);
        }

        Content.precompiledStoreSectionStorage = precompiledContent.StoreSections.Values.ToList();
        foreach (var section in precompiledContent.StoreSections.Values)
        {
            Content.AddSection(section);
        }
        Content.Instance.ApplicationSections = precompiledContent.ApplicationSections;
        foreach (var network in precompiledContent.Networks)
        {
            // Bundled networks overwrite any entries already held under the same key.
            Content.Instance.Networks[network.Key] = network.Value;
        }
        // Written only after every set and background has been copied and registered, so a run cut
        // short leaves them unset.
        SettingsManager.SetInt(SettingsManager.packagesVersion, packagesVersion);
        SettingsManager.SetBoolean(SettingsManager.isPackagesPreprocessed, true);
        yield return StartCoroutine(startGame());
    }

    private IEnumerator copyPrepackagedPictureSet(PictureSet pictureSet)
    {
        foreach (var pic in pictureSet.Pictures)
        {
            // The first path argument is the source read through WWW; the second, built with
            // IsPrepackagedPath true, is the destination.
            yield return StartCoroutine(copyFileContents(URLManager.GetPrepackagedPicturePath(pic, IsLandscape: true, IsPrepackagedPath: false), URLManager.GetPrepackagedPicturePath(pic, IsLandscape: true, IsPrepackagedPath: true)));
            yield return StartCoroutine(copyFileContents(URLManager.GetPrepackagedPicturePath(pic, IsLandscape: false, IsPrepackagedPath: false), URLManager.GetPrepackagedPicturePath(pic, IsLandscape: false, IsPrepackagedPath: true)));
        }
        yield return null;
    }

    private IEnumerator copyFileContents(string from, string to)
    {
        // An existing destination is kept as it is, so repeated runs only fill in missing files.
        if (File.Exists(to)) yield break;
        // The folder is made before the read so that WriteAllBytes has somewhere to write.
        createDirectory(Path.GetDirectoryName(to));
        using (WWW www = new WWW(from))
        {
            yield return www;
            // A failed read writes nothing, so the next start's check finds the file missing and
            // copies it again.
            if (string.IsNullOrEmpty(www.error))
            {
                File.WriteAllBytes(to, www.bytes);
                FileUtils.SetNoBackupFlag(to);
            }
        }
    }

    private IEnumerator verifyContent()
    {
        foreach (var pictureSet in Content.Regular.Values)
        {
            pictureSet.UpdateStatus();
            // Only regular sets that also appear in the bundled config can be restored;
            // UpdateStatus runs again after the copy so the status reflects the files now present.
            if (pictureSet.Status != PictureSetStatus.AVAILABLE && precompiledContent.PictureSets.ContainsKey(pictureSet.Alias))
            {
                yield return StartCoroutine(copyPrepackagedPictureSet(pictureSet));
                pictureSet.UpdateStatus();
            }
        }

        foreach (var background in Content.Backgrounds.Values)
        {
            // Backgrounds are matched to the bundled config by Name.
            if (!background.isBackgroundAvailable && precompiledContent.GameBackgrounds.ContainsKey(background.Name))
            {
                yield return StartCoroutine(copyPrepackagedBackgroundSet(background));
            }
        }

        yield return null;
    }

    private IEnumerator copyPrepackagedBackgroundSet(Background background)
    {
        yield return StartCoroutine(copyFileContents(URLManager.GetPrepackagedBackgroundPath(background, IsLandscape: true, IsPrepackagedPath: false), URLManager.GetPrepackagedBackgroundPath(background, IsLandscape: true, IsPrepackagedPath: true)));
        yield return StartCoroutine(copyFileContents(URLManager.GetPrepackagedBackgroundPath(background, IsLandscape: false, IsPrepackagedPath: false), URLManager.GetPrepackagedBackgroundPath(background, IsLandscape: false, IsPrepackagedPath: true)));
        yield return null;
    }

    IEnumerator startGame()
    {
        yield return StartCoroutine(verifyContent());
        ContentLoader.Save();
        var loading = Assets.Scripts.Shared.SceneManager.LoadSceneAsync(URLManager.MENU_SCENE);
        // Polls once per frame until the scene load completes, passing its progress to the loading
        // view.
        while (!loading.isDone)
        {
            loadingView.SetProgress(loading.progress);
            yield return new WaitForEndOfFrame();
        }
    }

    private void createDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    private void counterRunApps()
    {
        // A run counter kept in settings, raised by one on each start.
        var currentRunApps = SettingsManager.GetInt(SettingsManager.NumberRun);
        currentRunApps++;
        SettingsManager.SetInt(SettingsManager.NumberRun, currentRunApps);
    }
}
