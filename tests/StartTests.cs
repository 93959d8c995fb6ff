/*
 * Covers app start-up: the first boot copies the shipped pictures into the persistent folder, and
 * later boots leave them alone. Further tests check which set and picture the menu opens on, taps
 * on sets and thumbnails, the collection panel, the quit prompt, localized labels and the
 * first-start news. Each test uses its own temporary folder, deleted on dispose, and calls
 * Host.Boot again on it to see what a restart keeps. The menu state is read from the "screen" dump
 * and from the PlayPackageItem objects in the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using DLC.Localization;
using Game.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// The host boots the app on a fresh data folder (copying the prepackaged content) and opens the menu.
/// </summary>
public class StartTests : IDisposable
{
    /// <summary>
    /// A unique folder for each test instance, so no test starts with files copied by another.
    /// </summary>
    private readonly string data = Path.Combine(Path.GetTempPath(), "puzzle-start-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Directory.Delete(data, true);
    }

    /// <summary>Boots, and closes the news that the first start shows.</summary>
    private void BootToMenu()
    {
        Host.Boot(data);
        // This assumes a first boot with the news showing, so it is only called at the start of a
        // test. Later boots in the same test skip the news.
        Host.Execute("tap btnClose");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
    }

    private static string CentredPicture()
    {
        // The centred item is the only one with an active play button. Single throws if there are
        // none or several, which also fails the test.
        return UnityEngine.Object.FindObjectsOfType(typeof(PlayPackageItem)).Cast<PlayPackageItem>().Single(item => item.btnPlay.activeSelf).Picture.Name;
    }

    [Fact]
    public void BootCopiesThePrepackagedFilesOnceAndReachesTheMenu()
    {
        Host.Boot(data);

        // The expected copies come from mapping each shipped png's path, relative to streaming
        // assets, onto the persistent data folder.
        string shipped = Application.streamingAssetsPath;
        var copies = Directory.GetFiles(shipped, "*.png", SearchOption.AllDirectories)
            .Select(file => Path.Combine(Application.persistentDataPath, Path.GetRelativePath(shipped, file))).ToList();
        Assert.Equal(18, copies.Count); // 8 pictures and 1 background, in both orientations
        Assert.All(copies, file => Assert.True(File.Exists(file), file));
        // Every regular set is available in memory, and the stored content file records that
        // status too.
        Assert.All(Content.Regular.Values, set => Assert.Equal(PictureSetStatus.AVAILABLE, set.Status));
        Assert.Contains("\"AVAILABLE\"", File.ReadAllText(ContentLoader.GetStoragePath()));
        Assert.Contains("Loading 0%", Engine.Log);
        Assert.Equal("menu", Assets.Scripts.Shared.SceneManager.ActiveSceneName);

        // The write times are recorded before a second boot. They are unchanged afterwards, which
        // shows existing copies aren't written again.
        Dictionary<string, DateTime> written = copies.ToDictionary(file => file, File.GetLastWriteTimeUtc);
        Host.Boot(data);
        Assert.All(copies, file => Assert.Equal(written[file], File.GetLastWriteTimeUtc(file)));
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);

        // A shipped file that can't be read writes nothing; the next start copies it and the set is available again.
        string art1 = copies.Single(file => Path.GetFileName(file) == "art1.png");
        string source = Path.Combine(shipped, Path.GetRelativePath(Application.persistentDataPath, art1));
        File.Delete(art1);
        // The source is moved rather than deleted so the finally block can put it back. Other
        // tests depend on the shipped file.
        File.Move(source, source + ".away");
        try
        {
            Host.Boot(data);
        }
        finally
        {
            File.Move(source + ".away", source);
        }
        Assert.False(File.Exists(art1));
        // The set whose file is missing is marked not downloaded. The following boot copies the
        // file byte for byte and marks the set available again.
        Assert.Equal(PictureSetStatus.NOT_DOWNLOADED, Content.GetPictureSet("PokemonArts").Status);
        Host.Boot(data);
        Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(art1));
        Assert.Equal(PictureSetStatus.AVAILABLE, Content.GetPictureSet("PokemonArts").Status);
    }

    [Fact]
    public void MenuOpensOnTheFallbackSetThenOnTheSavedSetAndPicture()
    {
        BootToMenu();
        string screen = Host.Execute("screen");
        // With no saved set, the menu opens on the art set with art1 centred. Landscapes is
        // listed, shown locked.
        Assert.Contains("Picture_art3", screen);
        Assert.Contains("Package_Landscapes", screen);
        Assert.Contains("state [sprite package_locked]", screen);
        Assert.Contains("Thumb_art2 [texture art2]", screen);
        Assert.Contains("labelTips \"Tip: ", screen);
        // The tips file ends with a line end after its last '.': no blank tip is left to pick.
        Assert.All(Enumerable.Range(0, 40).Select(i => LoadingTipsManager.GetRandomTip()), tip => Assert.StartsWith("Tip: ", tip));
        Assert.Equal("art1", CentredPicture());

        // The set code and picture index are written directly. After the reboot the menu shows
        // Landscapes with index 2, forest, centred.
        SettingsManager.SetString(SettingsManager.LastPackageCode, "Landscapes");
        SettingsManager.SetInt(SettingsManager.LastOpenPicture, 2);
        Host.Boot(data);
        screen = Host.Execute("screen");
        Assert.Contains("Picture_lake", screen);
        Assert.Contains("Thumb_forest", screen);
        Assert.DoesNotContain("Picture_art1", screen);
        Assert.Equal("forest", CentredPicture());
    }

    [Fact]
    public void TappingASetSwitchesThePicturesAndATappedThumbnailIsCentred()
    {
        BootToMenu();
        // Tapping a set swaps in its pictures and thumbnails, stores its code as the last package
        // and switches its state sprite to current.
        Host.Execute("tap Package_Landscapes");
        string screen = Host.Execute("screen");
        Assert.Contains("Picture_mountains", screen);
        Assert.Contains("Thumb_lake", screen);
        Assert.DoesNotContain("Thumb_art1", screen);
        Assert.Equal("Landscapes", SettingsManager.GetString(SettingsManager.LastPackageCode));
        Assert.Equal("package_current", GameObject.Find("Package_Landscapes").GetComponent<PackageItem>().state.spriteName);

        // Tapping a thumbnail centres that picture.
        Host.Execute("tap Thumb_forest");
        Assert.Equal("forest", CentredPicture());
    }

    [Fact]
    public void CollectionButtonsOpenAndCloseTheLowerPanel()
    {
        BootToMenu();
        // The button toggles the lower panel. Opening flips the arrow, changes the label and
        // scrolls to 0,1068, and the second tap closes it again.
        Host.Execute("tap btnOpenMyPuzzleCollection");
        string screen = Host.Execute("screen");
        Assert.Contains("labelDownPart \"Close my collection\"", screen);
        Assert.Contains("arrowDownPart [sprite flipped Vertically]", screen);
        Assert.Contains("mainScrollView [scroll 0,1068]", screen);

        Host.Execute("tap btnOpenMyPuzzleCollection");
        screen = Host.Execute("screen");
        Assert.Contains("labelDownPart \"My puzzle collection\"", screen);
        Assert.Contains("arrowDownPart [sprite]", screen);

        // The panel is reopened here, and the select-picture button scrolls back to 0,0.
        Host.Execute("tap btnOpenMyPuzzleCollection");
        Host.Execute("tap btnOpenSelectPicture");
        Assert.Contains("mainScrollView [scroll 0,0]", Host.Execute("screen"));
    }

    [Fact]
    public void BackAsksToQuitNoClosesYesEnds()
    {
        BootToMenu();
        // The back key on the menu asks whether to quit. No pops the popup, and Yes sets HasQuit.
        Host.Execute("back");
        Assert.IsType<PopUpYesNoViewController>(NavigationController.TopController);
        Assert.Contains("labelMessage \"Do you want to quit the game?\"", Host.Execute("screen"));

        Host.Execute("tap btnNo");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.DoesNotContain("PopUpYesNoView", Host.Execute("screen"));

        Host.Execute("back");
        Host.Execute("tap btnYes");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void LocalizedLabelsShowTheCurrentLanguage()
    {
        BootToMenu();
        Assert.Contains("labelStore \"Store\"", Host.Execute("screen"));

        // The language is set statically before the reboot, so the labels, including a set's name,
        // are built in Russian.
        SmartLocalizationManager.CurrentLanguage = "ru";
        Host.Boot(data);
        string screen = Host.Execute("screen");
        Assert.Contains("labelStore \"Магазин\"", screen);
        Assert.Contains("labelMyImages \"Мои картинки\"", screen);
        Assert.Contains("labelName \"Пейзажи\"", screen);
    }

    [Fact]
    public void NewsShowsOnceAndClosingPopsIt()
    {
        Host.Boot(data);
        Assert.IsType<PopUpNewsViewController>(NavigationController.TopController);
        Assert.Contains("labelNews \"What's new", Host.Execute("screen"));

        Host.Execute("tap btnClose");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.DoesNotContain("PopUpNewsView", Host.Execute("screen"));

        // The news only shows on a folder's first boot, so the second boot lands straight on the
        // menu.
        Host.Boot(data);
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
    }
}
