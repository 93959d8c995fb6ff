/*
 * Drives the puzzle app end to end through Host commands against a temporary data folder, then
 * reads state back from the engine log, the screen dump, GameState and SettingsManager. Each test
 * boots and closes the first-start news with btnClose before tapping menu items. The Play helper
 * carries that path through the difficulty selector into the game scene and waits until the log
 * shows the game timer started. Dispose quits the engine unless a test already did, then deletes
 * the folder.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Statistics;
using Game.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// A picture tapped in the menu opens the difficulty selector, Play starts the game scene, Statistics times
/// the game and its completion, and the native message brings the menu back on the picture played.
/// </summary>
public class PlayTests : IDisposable
{
    /// <summary>
    /// A fresh folder for each instance, and xUnit builds one instance per test, so saved boards
    /// and settings of one test do not reach another.
    /// </summary>
    private readonly string data = Path.Combine(Path.GetTempPath(), "puzzle-play-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        // The statistics test sends quit itself, so HasQuit keeps it from being sent twice; the
        // folder is deleted only after the engine has quit.
        if (!Engine.HasQuit) Host.Execute("quit");
        Directory.Delete(data, true);
    }

    /// <summary>Boots, closes the news of the first start, then plays the picture (mode and rotation as they stand).</summary>
    private void Play(string picture, params string[] before)
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        foreach (string command in before) Host.Execute(command);
        Host.Execute("tap Picture_" + picture);
        Host.Execute("tap btnPlay");
        // A false result from RunUntil fails the test here, before the scene check.
        Assert.True(Engine.RunUntil(() => Engine.Log.Any(line => line.StartsWith("Statistics GameTime Start"))));
        Assert.Equal("game", Assets.Scripts.Shared.SceneManager.ActiveSceneName);
    }

    private static SelectorDifficultyView Selector()
    {
        return UnityEngine.Object.FindObjectOfType<SelectorDifficultyView>();
    }

    [Fact]
    public void SelectorShowsThePictureSetsModeAndRotationAndPlayStartsTheGame()
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        Host.Execute("tap Picture_art2");
        // Tapping a picture pushes the selector controller; its view shows that picture's texture
        // and starts with Mode4 on.
        Assert.IsType<SelectorDifficultyViewControlller>(NavigationController.TopController);
        Assert.Equal("art2", Selector().picture.mainTexture.name);
        Assert.True(GameObject.Find("Mode4").GetComponent<UIToggle>().value);

        // Each command returns its output, so one string holds the two taps and the screen dump.
        // The toggles form a group: turning Mode2 on turns Mode4 off, and each shows its label
        // figure.
        string screen = Host.Execute("tap Mode2") + Host.Execute("tap rotationToggle") + Host.Execute("screen");
        Assert.Contains("Mode2 [on] \"66\"", screen);
        Assert.Contains("Mode4 [off] \"150\"", screen);
        Assert.Contains("rotationToggle [on]", screen);
        // The rotation toggle writes both the game state and the stored setting.
        Assert.Equal(2, GameState.Mode);
        Assert.True(GameState.GetRotation());
        Assert.True(SettingsManager.GetBoolean(SettingsManager.IsRotationEnabled));

        // The overlay tap and back both close the selector without starting a game.
        Host.Execute("tap btnOverlay");
        Assert.True(Selector() == null);
        Host.Execute("tap Picture_art2");
        Host.Execute("back");
        Assert.True(Selector() == null);

        // A saved board of this picture, mode and rotation is cleared by the new game.
        string board = Path.Combine(URLManager.SavedGamesPath, "PokemonArts_1_2_True.xml");
        // On a fresh boot the saved games folder may not exist yet, so it is created before the
        // board file is written.
        Directory.CreateDirectory(URLManager.SavedGamesPath);
        File.WriteAllText(board, "<board/>");
        Host.Execute("tap Picture_art2");
        // The selector reopens on the last mode chosen, which the board name and the timer key
        // below rely on.
        Assert.True(GameObject.Find("Mode2").GetComponent<UIToggle>().value);
        // Cleared so the wait below matches only lines from this start.
        Engine.ClearLog();
        Host.Execute("tap btnPlay");

        // The timer key carries 66, the label of the Mode2 toggle, where the board file name
        // carries the mode number 2; index 1 is art2, as the asserts below show.
        Assert.True(Engine.RunUntil(() => Engine.Log.Contains("Statistics GameTime StartNewTimer GameTime_PokemonArts_1_66_True")));
        Assert.Equal("game", Assets.Scripts.Shared.SceneManager.ActiveSceneName);
        Assert.Contains(Engine.Log, line => line.StartsWith("Loading "));
        // Starting a new game deletes the saved board of the same picture, mode and rotation.
        Assert.False(File.Exists(board));
        Assert.Equal("PokemonArts", GameState.PictureSetAlias);
        Assert.Equal(1, GameState.GetIndex());
        // Starting the game also stores the picture index and the mode.
        Assert.Equal(1, SettingsManager.GetInt(SettingsManager.LastOpenPicture));
        Assert.Equal(2, SettingsManager.GetInt(SettingsManager.lastUsedMode));
    }

    [Fact]
    public void StatisticsTimesTheGameKeepsTheBestTimeAndEndsTheFirstSession()
    {
        Play("art1");
        // Stays true through the whole first session; it is read again after quit at the end.
        Assert.True(Statistics.IsFirstGameRun);
        const string timeKey = "GameTime_PokemonArts_0_150_False", bestKey = "Best_PokemonArts_0_150_False";
        // Key parts: index 0 for art1, 150 from the Mode4 toggle, rotation off. After about 2.2
        // seconds of frames the whole-second counter reads 2 or 3, depending on frame timing.
        Engine.Run(2.2f);
        int counted = SettingsManager.GetInt(timeKey);
        Assert.InRange(counted, 2, 3);

        // A paused app runs no frames, so the counter read after pausing must not move during
        // another 2.2 seconds.
        Host.Execute("pause");
        counted = SettingsManager.GetInt(timeKey);
        Engine.Run(2.2f);
        Assert.Equal(counted, SettingsManager.GetInt(timeKey));
        Host.Execute("resume");
        Engine.Run(1.2f);
        counted = SettingsManager.GetInt(timeKey);
        Assert.True(counted > 2);

        CompleteGameEventArgs completed = null;
        // The handler is attached only around this call, so it sees only this completion.
        Action<CompleteGameEventArgs> onComplete = args => completed = args;
        Statistics.OnGameComplete += onComplete;
        // A best of 1 second is below the counted time, so completion must leave it.
        SettingsManager.SetInt(bestKey, 1);
        // Difficulty 4 is stored under the same 150 key that Mode4 gave at start.
        Statistics.TrackGameComplete("PokemonArts", 4, 0, false);
        Statistics.OnGameComplete -= onComplete;

        Assert.Equal(1, SettingsManager.GetInt(bestKey));
        Assert.Equal(("PokemonArts", 0, 4, false), (completed.alias, completed.index, completed.difficulty, completed.rotation));
        string screen = Host.Execute("screen");
        // The label reads hh:mm:ss; counted is a single digit here after about 3.4 running
        // seconds, so it follows "00:00:0".
        Assert.Contains("labelTime \"00:00:0" + counted + "\"", screen);
        Assert.Contains("labelBestTime \"00:00:01\"", screen);
        // The timer has stopped at completion: more frames leave the counter unchanged.
        Engine.Run(1.2f);
        Assert.Equal(counted, SettingsManager.GetInt(timeKey));

        Host.Execute("tap btnClose");
        Assert.True(UnityEngine.Object.FindObjectOfType<CongratulationsView>() == null);
        // A best of 999 is above the counted time, so the next completion replaces it with the
        // counted value.
        SettingsManager.SetInt(bestKey, 999);
        Statistics.TrackGameComplete("PokemonArts", 4, 0, false);
        Assert.Equal(counted, SettingsManager.GetInt(bestKey));

        Host.Execute("quit");
        // The default of true makes a false result come from a stored value: quit ended the first
        // session.
        Assert.False(SettingsManager.GetBoolean(SettingsManager.IsFirstGameRun, true));
    }

    [Fact]
    public void NativeMessageReopensTheMenuOnThePlayedSetAndPicture()
    {
        // Landscapes is opened first, so the game runs on that set.
        Play("lake", "tap Package_Landscapes");

        Engine.ClearLog();
        // Delivers LoadMenuScene with argument true to the SharingListener object, as the native
        // side would.
        Host.Execute("send SharingListener LoadMenuScene true");
        Assert.True(Engine.RunUntil(() => NavigationController.TopController is PlayPackageViewController && !UIManager.IsLoadingViewShown));
        // No server runs here: the content date's refused connection is the one exception expected.
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception: ") && !line.StartsWith("Exception: System.Net.WebException"));
        Assert.NotNull(FeatureManager.sharedInstance);

        Assert.Equal("menu", Assets.Scripts.Shared.SceneManager.ActiveSceneName);
        Assert.True(Assets.Scripts.Shared.SceneManager.IsReturnFromGameScene);
        Assert.Equal("Landscapes", GameState.PictureSetAlias);
        var items = UnityEngine.Object.FindObjectsOfType(typeof(PlayPackageItem)).Cast<PlayPackageItem>().ToArray();
        // FindObjectsOfType returns no fixed order, so names are sorted before comparing.
        Assert.Equal(new[] { "forest", "lake", "mountains" }, items.Select(item => item.Picture.Name).OrderBy(name => name));
        // Only the item of the picture just played shows its play button.
        Assert.Equal("lake", items.Single(item => item.btnPlay.activeSelf).Picture.Name);
    }

    [Fact]
    public void APausedAppRunsNoFramesSoItsInGameTimeDoesNotGrow()
    {
        // No game is played, so InGameTime grows only from menu frames.
        Host.Boot(data);
        Host.Execute("pause");
        int counted = SettingsManager.GetInt(SettingsManager.InGameTime);
        Engine.Run(2.2f);
        Assert.Equal(counted, SettingsManager.GetInt(SettingsManager.InGameTime));
        Host.Execute("resume");
        Engine.Run(1.2f);
        Assert.True(SettingsManager.GetInt(SettingsManager.InGameTime) > counted);
    }
}
