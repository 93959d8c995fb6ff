using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using DLC;
using Game.UI;
using SavedGames.Utils;
using UnityEngine;
using Xunit;

/// <summary>
/// The special event (Spring Cup, a competition on the set EventFlowers) and the special offer of the server
/// stand-in, from the menu to their screens, run from the start command.
/// </summary>
public class EventsTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own data folder and
    /// server.
    /// </summary>
    private readonly string data = Path.Combine(Path.GetTempPath(), "puzzle-events-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Not readonly, because one test stops the server early and sets this to null, and Dispose
    /// then skips it.
    /// </summary>
    private IDisposable server;

    public EventsTests()
    {
        int port = ServerTests.FreePort();
        ServerConst.SERVER_URL = "http://127.0.0.1:" + port;
        // The server serves the files under the build output's data folder on the free port.
        server = GameServerProgram.Start(Path.Combine(AppContext.BaseDirectory, "data"), port);
        Host.Boot(data);
        Host.Execute("tap btnClose"); // the first start's news
    }

    public void Dispose()
    {
        // Stops the server first, then clears the URL and deletes the folder with everything the
        // game wrote into it.
        server?.Dispose();
        ServerConst.SERVER_URL = null;
        Directory.Delete(data, true);
    }

    private static SpecialEvent Event { get { return ManagerSpecialEvents.Instance.ActiveEvent; } }

    private static T View<T>() where T : Component
    {
        // Returns the first active object of type T; a test fails with a null reference if that
        // view isn't shown.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    private static void OpenEventScreen()
    {
        Host.Execute("tap btnSpecialEvent");
        // Waits until the navigation stack has the event screen on top.
        Assert.True(Engine.RunUntil(() => NavigationController.TopController is SpecialEventViewController));
    }

    [Fact]
    public void EventButtonShowsTheRunningEventAndHidesWhenItEndsWhichIsKept()
    {
        Assert.Contains("labelBtnSpecialEvent \"Spring Cup\"", Host.Execute("screen"));

        // The end is half a second ahead, so the one-second wait takes the event past it.
        Event.EndShow = DateTime.Now.AddSeconds(0.5);
        Host.Execute("wait 1");
        Assert.DoesNotContain("btnSpecialEvent", Host.Execute("screen"));
        // Reads the saved events file back, to prove that the ended EndShow was written to disk.
        using (Stream file = File.OpenRead(URLManager.SpecialEventsPath))
        {
            Assert.True(((ManagerSpecialEvents)new XmlSerializer(typeof(ManagerSpecialEvents)).Deserialize(file)).Events[0].EndShow < DateTime.Now);
        }

        // With the server gone, the second boot cannot fetch the event again, so the hidden button
        // must come from the saved file.
        server.Dispose();
        server = null;
        Host.Boot(data);
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.DoesNotContain("btnSpecialEvent", Host.Execute("screen"));
    }

    [Fact]
    public void FirstTapDownloadsTheFilesAndIntroducesTheEventLaterTapsOpenItDirectly()
    {
        Host.Execute("tap btnSpecialEvent");
        // The first tap downloads the event files and shows the character's introduction, not the
        // event screen.
        Assert.True(Engine.RunUntil(() => NavigationController.TopController is CharacterInfoViewController));
        Assert.Contains(Engine.Log, line => line.EndsWith("/Packages/EventFlowers/f1_portrait.png downloaded"));
        Assert.StartsWith("Hi! I am Flora.", View<CharacterInfoView>().labelInfo.text);
        Host.Execute("tap btnStart");
        Assert.IsType<SpecialEventViewController>(NavigationController.TopController);
        Host.Execute("back");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);

        Host.Boot(data);
        // Clearing the log leaves only lines from this boot, so the absence of downloader lines
        // shows the files were kept.
        Engine.ClearLog();
        Host.Execute("tap btnSpecialEvent");
        Assert.IsType<SpecialEventViewController>(NavigationController.TopController);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("MonoDownloader: "));
    }

    [Fact]
    public void EventScreenShowsRewardsAndTheLeaderboardByScoreAndThePlaceRewardsOnce()
    {
        // Marks picture 0 of the event's set as completed and reloads the saved games, so the
        // screen counts one finished picture: 28 pieces of 56, as shown at 492.
        var saved = new List<SavedGameInfo> { new SavedGameInfo { alias = "EventFlowers", index = 0, progress = 1, completed = true } };
        using (Stream file = File.Create(URLManager.SavedGamesInfoPath))
        {
            new XmlSerializer(typeof(List<SavedGameInfo>)).Serialize(file, saved);
        }
        SavedGamesLoader.Load();
        // Turning off the first show skips the introduction, so a tap opens the event screen
        // directly.
        Event.isFirstShow = false;
        OpenEventScreen();
        var view = View<SpecialEventView>();
        Assert.Equal("Spring Cup", view.labelName.text);
        Assert.Equal("28/56", view.labelProgress.text);
        var rewards = view.rewards.GetComponentsInChildren<SpecialEventRewardItem>();
        Assert.Equal(new[] { true, false }, rewards.Select(item => item.BackgroundDone.activeSelf));
        Assert.Equal("+5", rewards[1].labelReward.text);

        // Gives the server a rival with score 500 for event 7, which becomes the second row of the
        // table.
        new HttpClient().GetStringAsync(ServerConst.SERVER_URL + "/offers/set/rival?event=7&score=500").Wait();
        var records = SpecialEventTableRecordsManager.Instance;
        // Setting 300 and then adding 300 gives the 600 shown in the player's row; each step waits
        // for its request line in the log.
        records.SetScore(300);
        Assert.True(Engine.RunUntil(() => Engine.Log.Any(line => line.StartsWith("Request= ") && line.Contains("/set/"))));
        records.AddScore(300);
        Assert.True(Engine.RunUntil(() => Engine.Log.Any(line => line.StartsWith("Request= ") && line.Contains("/add/"))));
        records.GetTableRecord(true);
        // Eight labels are two rows of four: title, coins, magnets and the placed name with its
        // score.
        Assert.True(Engine.RunUntil(() => view.tableRecords.GetComponentsInChildren<UILabel>().Length == 8));
        Assert.Equal(new[] { "Puzzle Guru", "15000", "+50", "1. " + ServerConst.HARDWARE_ID + " 600", "Puzzle Experts", "10000", "+50", "2. rival 500" },
            view.tableRecords.GetComponentsInChildren<UILabel>().Select(label => label.text));

        Assert.DoesNotContain("Competition reward: 15000 coins, 50 magnets", Engine.Log);
        // The chained assignment ends the event and its information mode at the same moment, so
        // the competition reward becomes due.
        Event.EndShow = Event.StartModeInformation = DateTime.Now;
        // The screen is opened twice, but the reward must be logged only once, guarded by
        // competitionRewardIsReceived.
        for (int i = 0; i < 2; i++)
        {
            Host.Execute("tap btnClose");
            OpenEventScreen();
        }
        Assert.Single(Engine.Log, line => line == "Competition reward: 15000 coins, 50 magnets");
        Assert.True(Event.competitionRewardIsReceived);
    }

    [Fact]
    public void CongratulationShowsTheEventsPieceCountAndClosesWithEachButtonAndBack()
    {
        foreach (string close in new[] { "tap btnClose", "tap btnQuit", "tap btnOverlay", "back" })
        {
            // A fresh popup is pushed for each way of closing, and every way must lead back to the
            // menu.
            NavigationController.PushViewControllerPopUp(new CongratulationSpecialEventViewController());
            Assert.Equal("You finished the picture with 28 pieces!", View<CongratulationSpecialEventView>().labelMsgCongratulation.text);
            Host.Execute(close);
            Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        }
    }

    [Fact]
    public void OfferCountsDownInTheMenuOpensOnTapAndItsTimerHidesWhenItIsOver()
    {
        UILabel time = View<PlayPackageView>().specialOfferTimer.labelTime;
        string before = time.text;
        Host.Execute("wait 1.1");
        // The texts are compared as strings, which tracks a shorter countdown only while both
        // texts keep the same layout.
        Assert.True(string.CompareOrdinal(time.text, before) < 0, before + " then " + time.text);

        Host.Execute("tap btnSpecialOffer");
        Assert.IsType<SpecialOfferViewController>(NavigationController.TopController);
        Assert.Equal("Starter pack: 50% off", View<SpecialOfferView>().labelTitle.text);
        Host.Execute("tap btnClose");
        Assert.True(time.gameObject.activeInHierarchy);

        Host.Execute("tap btnSpecialOffer");
        // Ending the offer while its screen is open must hide the menu timer once back returns to
        // the menu.
        ManagerSpecialOffer.Instance.Offers[0].EndShow = DateTime.Now;
        Host.Execute("back");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.False(time.gameObject.activeInHierarchy);
    }
}
