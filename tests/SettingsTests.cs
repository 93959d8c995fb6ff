/*
 * Drives the settings screen through the host's text commands and checks the results in three
 * places: the "screen" dump, static game state and the engine log. Each test boots into a
 * temporary folder of its own, closes the first-start news if it shows, and taps the menu's
 * settings button. Calling Open a second time reboots on the same folder, which shows whether a
 * choice survives a restart. Tests that change process-wide statics put them back in finally
 * blocks, so other tests see the defaults.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using Game.UI;
using UnityEngine;
using Xunit;

/// <summary>Every control of the settings screen, opened from the menu.</summary>
public class SettingsTests : IDisposable
{
    /// <summary>
    /// The GUID in "N" format is 32 hex digits with no dashes. xUnit builds a new class instance
    /// for every test, so each test gets its own folder, and saved settings never leak between
    /// tests.
    /// </summary>
    private readonly string data = Path.Combine(Path.GetTempPath(), "puzzle-set-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        // The delete is recursive, so everything that every boot in the test wrote goes with the
        // folder.
        Directory.Delete(data, true);
    }

    /// <summary>Boots (closing the first start's news), opens the settings, gives the screen.</summary>
    private string Open(bool phone = false)
    {
        Host.Boot(data, phone);
        // The news popup only appears on the first boot of a folder, which is why this tap is
        // conditional. A second Open in the same test goes straight to the menu.
        if (NavigationController.TopController is PopUpNewsViewController) Host.Execute("tap btnClose");
        Host.Execute("tap btnSettings");
        // This fails the test at once if the settings tap didn't bring the settings controller to
        // the top of the navigation stack.
        Assert.IsType<SettingsViewController>(NavigationController.TopController);
        return Host.Execute("screen");
    }

    [Fact]
    public void OpensFromTheMenuTabsSwitchAndBackOverlayOrBackKeyClose()
    {
        string screen = Open(phone: true);
        Assert.Contains("gameOptionsTabCore \"Game options\"", screen);
        Host.Execute("tap profileTab");
        screen = Host.Execute("screen");
        Assert.Contains("profileTabCore \"Profile\"", screen);
        // Only one tab's core is in the dump at a time. Switching to Profile removes the game
        // options core.
        Assert.DoesNotContain("gameOptionsTabCore", screen);
        Host.Execute("tap supportTab");
        Assert.Contains("supportTabCore \"Support\"", Host.Execute("screen"));
        // Each close path is tried in turn. The tap at the end of the loop reopens the settings so
        // the next close method has a screen to close.
        foreach (string close in new[] { "tap btnBack", "tap overlay", "back" })
        {
            Host.Execute(close);
            Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
            Assert.DoesNotContain("SettingsView", Host.Execute("screen"));
            Host.Execute("tap btnSettings");
        }
    }

    [Fact]
    public void LanguageButtonsRelocalizeStopAtTheEndsAndStay()
    {
        string screen = Open();
        Assert.Contains("labelCurrentLangName \"English\"", screen);
        // On the first language the previous button shows its off sprite. Two next taps from
        // English reach Russian, whose next button then shows off, so Russian is the last
        // language.
        Assert.Contains("btnPrevLang [sprite btn_prev_off]", screen);
        Host.Execute("tap btnNextLang");
        Host.Execute("tap btnNextLang");
        screen = Host.Execute("screen");
        Assert.Contains("labelCurrentLangName \"Русский\"", screen);
        Assert.Contains("gameOptionsTabCore \"Настройки игры\"", screen);
        Assert.Contains("StopTrackLabel \"Стоп\"", screen);
        Assert.Contains("btnNextLang [sprite btn_next_off]", screen);

        // The reboot keeps Russian. One step back then shows the playlist label in English.
        Assert.Contains("labelCurrentLangName \"Русский\"", Open());
        Host.Execute("tap btnPrevLang");
        Assert.Contains("PlaylistLabel \"My playlist\"", Host.Execute("screen"));
    }

    [Fact]
    public void SlidersKeepVolumesZeroMutesAndPlayerButtonsWork()
    {
        string screen = Open();
        // This is the AudioSource on the music player singleton. The clip name identifies the
        // current track.
        AudioSource music = MusicPlayer.Instance.GetComponent<AudioSource>();
        Assert.Contains("stopBtnSprite [sprite Stop]", screen);
        Assert.Equal("main_theme_android", music.clip.name);
        Host.Execute("slide sliderSound 0.4");
        // A music volume of zero mutes the source rather than stopping it. The checks after the
        // reboot see it still playing while muted.
        Host.Execute("slide sliderMusic 0");
        Assert.Equal(0.4f, MusicPlayer.SoundVolume);
        Assert.True(music.mute);
        // The stop button toggles. This tap stops playback and switches the sprite and label to
        // Play, and the tap further down restarts playback and brings back "Stop".
        Host.Execute("tap btnStopNAtivePlayer");
        screen = Host.Execute("screen");
        Assert.False(music.isPlaying);
        Assert.Contains("stopBtnSprite [sprite Play]", screen);
        Assert.Contains("StopTrackLabel \"Play\"", screen);
        // Next, then two previous taps, ends one step before the starting track. From
        // main_theme_android that gives piano_theme, then back, then rain_theme.
        Host.Execute("tap btnNextSong");
        Assert.Equal("piano_theme", music.clip.name);
        Host.Execute("tap btnPrevSong");
        Host.Execute("tap btnPrevSong");
        Assert.Equal("rain_theme", music.clip.name);
        Host.Execute("tap btnStopNAtivePlayer");
        Assert.Contains("StopTrackLabel \"Stop\"", Host.Execute("screen"));
        Host.Execute("tap btnShowPlayList");
        // The playlist button is checked only through the log line for the media library call.
        Assert.Contains(Engine.Log, line => line.Contains("MediaLibrary.show("));

        screen = Open();
        // The source is fetched again after the reboot, so the checks read the player state the
        // reboot produced.
        music = MusicPlayer.Instance.GetComponent<AudioSource>();
        // The sound volume, the muted music, the playing state and the chosen track all survive
        // the restart.
        Assert.Contains("sliderSound [slider 0.4]", screen);
        Assert.Contains("sliderMusic [slider 0]", screen);
        Assert.True(music.mute && music.isPlaying);
        Assert.Equal("rain_theme", music.clip.name);
    }

    [Fact]
    public void StickingOnAndOffIsKeptAndRaisesOnStickingUpdate()
    {
        Open();
        // The counter is attached to a static event. The finally block detaches it, so a failed
        // assertion can't leave it counting for later tests.
        int raised = 0;
        Action count = () => raised++;
        SettingsViewController.OnStickingUpdate += count;
        try
        {
            // Three taps give three raises, so each tap raises the event once, whichever button is
            // tapped.
            Host.Execute("tap btnStickingOn");
            Assert.True(Constants.EnablePuzzleStiking);
            Assert.Contains("btnStickingOff [off]", Host.Execute("screen"));
            Host.Execute("tap btnStickingOff");
            Assert.False(Constants.EnablePuzzleStiking);
            Host.Execute("tap btnStickingOn");
            Assert.Equal(3, raised);
        }
        finally
        {
            SettingsViewController.OnStickingUpdate -= count;
        }
        // After the reboot the last choice, on, is still shown.
        Assert.Contains("btnStickingOn [on]", Open());
    }

    [Fact]
    public void ReportIssueNeedsNameAndEmailThenSavesZipsAndSaysNoMailAccount()
    {
        Open();
        // Three placeholder XML files are written so the report has saves and progress to pack.
        // Only their names are checked in the archive.
        Directory.CreateDirectory(URLManager.SavedGamesPath);
        foreach (string file in new[] { Path.Combine(URLManager.SavedGamesPath, "save1.xml"), URLManager.ProgressStoragePath, URLManager.SavedGamesInfoPath })
            File.WriteAllText(file, "<x/>");
        // The report writes its archive here, and the test opens it after the second report.
        string zip = Path.Combine(Application.temporaryCachePath, "Content.zip");
        Host.Execute("tap profileTab");
        Host.Execute("type emailInputField a@example.com");
        // With an email filled in but no name, the report is refused: the name field shows its
        // required sprite and no ReportIssue line is logged.
        Host.Execute("tap btnReportIssue");
        Assert.Contains("userNameRequiredField [sprite required]", Host.Execute("screen"));
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("ReportIssue"));

        Host.Execute("type userNameInputField Alex");
        Host.Execute("tap btnReportIssue");
        string screen = Host.Execute("screen");
        // Once the name is filled in, no required marker remains. Sending goes through the mail
        // path, which ends in the no-account popup.
        Assert.DoesNotContain("RequiredField", screen);
        Assert.Contains("labelTitle \"No e-mail account\"", screen);
        Assert.Contains(Engine.Log, line => line.StartsWith("ReportIssue to support@support.example \"Report Issue from Alex " + ServerConst.HARDWARE_ID));
        Assert.Equal("Alex", Constants.USER_NICKNAME);
        Assert.Equal("a@example.com", SettingsManager.GetString(SettingsManager.Email));
        // The expected list is sorted ordinally because zip entry order isn't fixed. Ordinal order
        // puts uppercase first, so "AllContent.txt" and "UserData.txt" come before "content.json".
        using (ZipArchive archive = ZipFile.OpenRead(zip))
        {
            Assert.Equal(new[] { "AllContent.txt", "UserData.txt", "content.json", "progress.xml", "save1.xml", "saved_games.xml" },
                archive.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
            // Zero-length entries are filtered out first, so only entries with data must be
            // encrypted.
            Assert.All(archive.Entries.Where(e => e.Length > 0), e => Assert.True(e.IsEncrypted));
        }

        // After closing the popup and reopening the settings without a reboot, the name field
        // still holds the nickname.
        Host.Execute("tap btnOk");
        Host.Execute("tap btnBack");
        Host.Execute("tap btnSettings");
        Assert.Contains("userNameInputField [input \"Alex\"]", Host.Execute("screen"));
    }

    [Fact]
    public void SyncFailsWithServerDownAndBringsTheNewSetWithItUp()
    {
        // Nothing listens on the free port at first, so the first sync must report no connection.
        // The URL is reset in finally.
        int port = ServerTests.FreePort();
        ServerConst.SERVER_URL = "http://127.0.0.1:" + port;
        try
        {
            Open();
            Host.Execute("tap supportTab");
            Host.Execute("tap btnSyncPackages");
            Assert.Contains("labelTitle \"No connection\"", Host.Execute("screen"));
            Host.Execute("tap btnOk");
            // The server serves the test output's data folder on the same port, and only for the
            // length of the using block.
            using (GameServerProgram.Start(Path.Combine(AppContext.BaseDirectory, "data"), port))
            {
                Host.Execute("tap btnSyncPackages");
                // Sync finishes asynchronously. RunUntil pumps the engine until the OK popup is on
                // top, and the assert fails if it never gets there.
                Assert.True(Engine.RunUntil(() => NavigationController.TopController is PopUpOKViewViewController));
                Assert.Contains("labelTitle \"Congratulations!\"", Host.Execute("screen"));
                Host.Execute("tap btnOk");
                Host.Execute("tap btnBack");
                // Back on the menu the new Cities set is listed, and four PackageItem objects
                // exist in all.
                Assert.Contains("Package_Cities", Host.Execute("screen"));
                Assert.Equal(4, UnityEngine.Object.FindObjectsOfType(typeof(PackageItem)).Length);
            }
        }
        finally
        {
            // Clearing the URL stops later tests from reaching this port.
            ServerConst.SERVER_URL = null;
        }
    }

    [Fact]
    public void RateUsOpensTheStoreUrl()
    {
        Open();
        Host.Execute("tap btnRateUs");
        // Engine.Log is a collection, so this overload needs an element that matches exactly, not
        // a substring.
        Assert.Contains("OpenURL " + Constants.RATE_US_URL, Engine.Log);
    }
}
