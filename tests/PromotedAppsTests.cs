/*
 * Covers the popup that a set not yet opened brings up, and the reward for installing an app
 * picked there. BootAndTapAnimals boots into a fresh temporary folder, closes the first-start news
 * and taps the Animals set, which must push ScamViewController. The tests then tap a tile, close
 * the popup, or send install, pause and resume, and check Content, SettingsManager, the saved
 * content store and the engine log. An install followed by pause and resume is what turns the
 * picked app into an opened set.
 */
using System;
using System.IO;
using Assets.Scripts.Shared.Engine.UI;
using DLC;
using DLC.Marshalling;
using Game.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// A set that is not opened shows the promoted-apps popup; installing the app picked there opens the set.
/// </summary>
public class PromotedAppsTests : IDisposable
{
    /// <summary>
    /// Package id of the promoted app, expected in the saved key and the store link.
    /// </summary>
    private const string App = "com.example.puzzleapp";
    /// <summary>
    /// Unity names an instantiated prefab copy with "(Clone)", so every tile has this name; the
    /// priority check below relies on the tap reaching the first listed.
    /// </summary>
    private const string Tile = "ApplicationTexture(Clone)";
    private readonly string data = Path.Combine(Path.GetTempPath(), "puzzle-apps-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Directory.Delete(data, true);
    }

    /// <summary>Boots, closes the first start's news and taps the set that is not opened.</summary>
    private string BootAndTapAnimals(params string[] before)
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        foreach (string command in before) Host.Execute(command);
        Host.Execute("tap Package_Animals");
        // The popup must be on top, or the returned screen dump would describe another view.
        Assert.IsType<ScamViewController>(NavigationController.TopController);
        return Host.Execute("screen");
    }

    [Fact]
    public void ALockedSetShowsTheAppsNotInstalledAndCloseOverlayAndBackCloseThePopup()
    {
        string screen = BootAndTapAnimals();
        Assert.Contains("TexturesStorage \"Install an app to open this set\"", screen);
        Assert.Contains(Tile + " [tap]", screen);
        Assert.Contains("_texture [texture puzzleapp]", screen);
        // Each closing is tried from the popup; the first uses the popup the helper opened, and
        // the others reopen it.
        foreach (string close in new[] { "tap btnclose", "tap overlay", "back" })
        {
            if (close != "tap btnclose") Host.Execute("tap Package_Animals");
            Assert.IsType<ScamViewController>(NavigationController.TopController);
            Host.Execute(close);
            Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
            // The screen dump is checked too, so a view left shown after its controller is popped
            // fails.
            Assert.DoesNotContain("ScamView", Host.Execute("screen"));
        }
    }

    [Fact]
    public void TappingATileSavesTheAppClosesThePopupAndOpensTheStorePage()
    {
        BootAndTapAnimals();
        Host.Execute("tap " + Tile);
        // The tapped app id is stored before the store page opens; it is empty again after the
        // reward, as the install test checks.
        Assert.Equal(App, SettingsManager.GetString(SettingsManager.SavedAppKey));
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.Contains("OpenURL market://details?id=" + App, Engine.Log);

        // Tiles are listed by priority: an app of priority 0 listed after it comes first.
        Content.Instance.ApplicationSections["com.example.first"] = new DLC.Scam.ApplicationInfo("com.example.first", 0, "Textures/Apps/puzzleapp", "market://details?id=com.example.first");
        // Reopening rebuilds the tiles, so the added entry is listed.
        Host.Execute("tap Package_Animals");
        Host.Execute("tap " + Tile);
        Assert.Equal("com.example.first", SettingsManager.GetString(SettingsManager.SavedAppKey));
    }

    [Fact]
    public void InstallingThePickedAppThenResumingOpensTheClickedSetOnce()
    {
        BootAndTapAnimals();
        Host.Execute("tap " + Tile);
        // Install alone gives no reward; pause and resume follow so the resume handling sees the
        // installed app.
        Host.Execute("install " + App);
        Host.Execute("pause");
        Host.Execute("resume");
        Assert.True(Content.GetPictureSet("Animals").PackageOpened);
        Assert.True(Content.Instance.ApplicationSections[App].Rewarded);
        // The store file is parsed back from disk, so the reward must have been saved and not only
        // set in memory.
        string store = ContentLoader.GetStoragePath();
        Content saved = ContentStoreParser.Parse(File.ReadAllText(store), new Content());
        Assert.True(saved.PictureSets["Animals"].PackageOpened);
        Assert.True(saved.ApplicationSections[App].Rewarded);

        // The set now opens straight to its pictures instead of the popup, and becomes the last
        // package.
        Host.Execute("tap Package_Animals");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.Contains("Picture_cat", Host.Execute("screen"));
        Assert.Equal("Animals", SettingsManager.GetString(SettingsManager.LastPackageCode));

        // A second resume must reward nothing: the store file keeps its write time and the saved
        // app key stays empty.
        DateTime written = File.GetLastWriteTimeUtc(store);
        Host.Execute("pause");
        Host.Execute("resume");
        Assert.Equal(written, File.GetLastWriteTimeUtc(store));
        Assert.Equal(string.Empty, SettingsManager.GetString(SettingsManager.SavedAppKey));
    }

    [Fact]
    public void AnAppInstalledBeforeThePopupOpensIsNotListed()
    {
        // Installed before the popup opens, so the app gets no tile while the popup text still
        // shows.
        string screen = BootAndTapAnimals("install " + App);
        Assert.Contains("TexturesStorage", screen);
        Assert.DoesNotContain(Tile, screen);
    }

    [Fact]
    public void ARewardSurvivesARestart()
    {
        Host.Boot(data);
        // Set directly and saved, then a second boot on the same folder reloads it from the store
        // file.
        Content.Instance.ApplicationSections[App].Rewarded = true;
        ContentLoader.Save();
        Host.Boot(data);
        Assert.True(Content.Instance.ApplicationSections[App].Rewarded);
    }
}
