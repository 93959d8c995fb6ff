/*
 * Runs the app against a local HTTP game server on a free loopback port, whose address is put in
 * ServerConst.SERVER_URL for the test. The constructor starts the server before any boot so the
 * first content fetch reaches it; StartServer restarts it with a delay on pictures, and tests
 * dispose it to run offline. OpenPreview and Downloaded read the menu and the MonoDownloader log
 * lines to check content fetch, preview covers, set download, cancellation and the image of the
 * day. Dispose clears the URL and deletes the temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Scripts.Shared.Engine.UI;
using Assets.Scripts.Shared.Socialization;
using DLC;
using Game.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// Content fetch, preview and download of a new set, image of the day, run from the start command against
/// the server stand-in (stubs/GameServer) on a free loopback port.
/// </summary>
public class ServerTests : IDisposable
{
    private readonly string data = Path.Combine(Path.GetTempPath(), "puzzle-server-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Fixed per instance, so a restarted server listens where the app already points.
    /// </summary>
    private readonly int port;
    /// <summary>
    /// Null while a test runs offline; StartServer and Dispose both allow that.
    /// </summary>
    private IDisposable server;

    public ServerTests()
    {
        port = FreePort();
        // Set before the first boot so the content fetch goes to this server.
        ServerConst.SERVER_URL = "http://127.0.0.1:" + port;
        StartServer(0);
    }

    /// <summary>A loopback port that nothing listens on.</summary>
    public static int FreePort()
    {
        // Port 0 lets the OS choose a free port; the listener is stopped at once so the server can
        // bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose()
    {
        server?.Dispose();
        // SERVER_URL is static, so it is reset for tests that run later.
        ServerConst.SERVER_URL = null;
        Directory.Delete(data, true);
    }

    private void StartServer(int pictureDelayMs)
    {
        // The running server is disposed first so the new one can bind the same port.
        server?.Dispose();
        // Serves the data folder beside the test binaries, with the given delay in milliseconds on
        // pictures.
        server = GameServerProgram.Start(Path.Combine(AppContext.BaseDirectory, "data"), port, pictureDelayMs);
    }

    /// <summary>Boots (fetching the content when expired), closes the first start's news, opens the new set's preview.</summary>
    private static PreviewPackageItem[] OpenPreview(string data)
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        Host.Execute("tap Package_Cities");
        Assert.IsType<PreviewPackageViewController>(NavigationController.TopController);
        // Waits for the loading view to close before the items are collected.
        Assert.True(Engine.RunUntil(() => !UIManager.IsLoadingViewShown));
        return UnityEngine.Object.FindObjectsOfType(typeof(PreviewPackageItem)).Cast<PreviewPackageItem>().ToArray();
    }

    private static bool Downloaded(string file)
    {
        // A file counts as downloaded only by a MonoDownloader line naming its path followed by "
        // downloaded".
        return Engine.Log.Any(line => line.Contains("MonoDownloader: ") && line.Contains(file + " downloaded"));
    }

    [Fact]
    public void ExpiredContentIsFetchedBeforeTheMenuOnceAndTheMenuOpensWithoutServer()
    {
        Host.Boot(data);
        Assert.NotNull(GameObject.Find("Package_PokemonArts"));
        // First boot on an empty folder: content is fetched, and Cities is known but not
        // downloaded.
        Assert.Contains("ContentLoader: fetch done", Engine.Log);
        Assert.Equal(PictureSetStatus.NOT_DOWNLOADED, Content.GetPictureSet("Cities").Status);
        Assert.Equal(PictureSetStatus.AVAILABLE, Content.GetPictureSet("PokemonArts").Status);
        Assert.NotNull(GameObject.Find("Package_Cities"));

        // Second boot on the same folder fetches nothing yet still knows Cities from what was
        // saved.
        Host.Boot(data);
        Assert.NotNull(GameObject.Find("Package_PokemonArts"));
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("ContentLoader: fetch"));
        Assert.NotNull(Content.GetPictureSet("Cities"));

        server.Dispose();
        server = null;
        // A new folder with no server: the menu still opens, and Cities, known only from the
        // server, is absent. This folder is deleted here because Dispose removes only data.
        Host.Boot(data + "-offline");
        Directory.Delete(data + "-offline", true);
        Assert.NotNull(GameObject.Find("Package_PokemonArts"));
        Assert.Null(Content.GetPictureSet("Cities"));
    }

    [Fact]
    public void PreviewDownloadsCoversOnFirstVisitReadsThemLaterAndZooms()
    {
        PreviewPackageItem[] items = OpenPreview(data);
        // Cities has three pictures on this server.
        Assert.Equal(3, items.Length);
        Assert.All(items, item => Assert.True(item.TextureLoaded()));
        Assert.True(Downloaded("/Packages/Cities/Covers/c1.png"));

        Host.Execute("tap Preview_c1");
        Assert.IsType<ZoomViewController>(NavigationController.TopController);
        Assert.Equal("c1", UnityEngine.Object.FindObjectOfType<ZoomView>().picture.mainTexture.name);
        // The first back closes the zoom, the second the preview.
        Host.Execute("back");
        Host.Execute("back");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);

        // On the second visit the cleared log must show no downloader lines, so the covers come
        // from disk.
        Engine.ClearLog();
        Host.Execute("tap Package_Cities");
        Assert.IsType<PreviewPackageViewController>(NavigationController.TopController);
        Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(PreviewPackageItem)).Cast<PreviewPackageItem>(), item => Assert.True(item.TextureLoaded()));
        Assert.DoesNotContain(Engine.Log, line => line.Contains("MonoDownloader: "));
    }

    [Fact]
    public void DownloadFetchesEveryPictureThenTheMenuOpensOnTheSet()
    {
        OpenPreview(data);
        Host.Execute("tap btnDownload");
        // The download ends by pushing the menu on the set.
        Assert.True(Engine.RunUntil(() => NavigationController.TopController is PlayPackageViewController));
        PictureSet set = Content.GetPictureSet("Cities");
        Assert.Equal(PictureSetStatus.AVAILABLE, set.Status);
        Assert.True(set.FilesFound);
        Assert.Equal("Cities", GameState.PictureSetAlias);
        // The menu builds its pictures a frame after it is pushed.
        Assert.True(Engine.RunUntil(() => GameObject.Find("Picture_c2") != null));

        // Rebooting keeps the set available, so its status was saved.
        Host.Boot(data);
        Assert.Equal(PictureSetStatus.AVAILABLE, Content.GetPictureSet("Cities").Status);
    }

    [Fact]
    public void BackDuringTheDownloadCancelsIt()
    {
        // A one-second delay on pictures keeps downloads in flight while back is pressed.
        StartServer(1000);
        // Back before the covers arrive: their downloads end after the items are gone.
        Host.Boot(data);
        Host.Execute("tap btnClose");
        Host.Execute("tap Package_Cities");
        Host.Execute("back");
        // Waiting 1.5 seconds lets the delayed c0 download finish after its item is gone, without
        // any exception in the log.
        Host.Execute("wait 1.5");
        Assert.True(Downloaded("/Packages/Cities/Covers/c0.png"));
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception: "));

        OpenPreview(data);
        Host.Execute("tap btnDownload");
        // Checked right after the tap, so the back below lands during the download.
        Assert.True(UnityEngine.Object.FindObjectOfType<DownloadPreviewedPackage>().isDownloading);
        Host.Execute("back");
        Host.Execute("wait 1.5");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        // Once cancelled the set stays not downloaded, its first picture file is absent, and the
        // game state is not switched to it.
        Assert.Equal(PictureSetStatus.NOT_DOWNLOADED, Content.GetPictureSet("Cities").Status);
        Assert.False(File.Exists(Content.GetPictureSet("Cities").Pictures[0].TexturePath));
        Assert.NotEqual("Cities", GameState.PictureSetAlias);
    }

    [Fact]
    public void ImageOfTheDayOpensFromTheMenuAndOfflineShowsNoConnection()
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        Host.Execute("tap btnImageOfTheDay");
        // The picture object appears only some frames after the tap, so the test waits for it.
        Assert.True(Engine.RunUntil(() => GameObject.Find("Picture_iotd0") != null));
        Assert.IsType<ImageOfTheDayViewController>(NavigationController.TopController);
        Assert.Equal("iotd0", GameObject.Find("Picture_iotd0").GetComponent<PlayPackageItem>().packageTexture.mainTexture.name);
        Host.Execute("back");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);

        // Without reachability the view does not open; an OK popup is pushed instead.
        Engine.Reachability = NetworkReachability.NotReachable;
        Host.Execute("tap btnImageOfTheDay");
        Assert.IsType<PopUpOKViewViewController>(NavigationController.TopController);
    }

    [Fact]
    public void AGameOnTheImageOfTheDayIsRecordedUnderItsSetAndTheMenuReturnsToItsView()
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        Host.Execute("tap btnImageOfTheDay");
        Assert.True(Engine.RunUntil(() => GameObject.Find("Picture_iotd0") != null));
        Host.Execute("tap Picture_iotd0");
        Host.Execute("tap btnPlay");
        // Recorded under the ImageOfTheDay set with index 0, 150 from Mode4, and rotation off.
        Assert.True(Engine.RunUntil(() => Engine.Log.Contains("Statistics GameTime StartNewTimer GameTime_ImageOfTheDay_0_150_False")));

        // Returning from this game reopens the image of the day view, not the set menu; back then
        // reaches the menu on the default set, marked current.
        Host.Execute("send SharingListener LoadMenuScene true");
        Assert.True(Engine.RunUntil(() => NavigationController.TopController is ImageOfTheDayViewController && !UIManager.IsLoadingViewShown));
        Host.Execute("back");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
        Assert.Equal("PokemonArts", GameState.PictureSetAlias);
        Assert.Contains("state [sprite package_current]", Host.Execute("screen"));
    }

    [Fact]
    public void AFailedImageOfTheDayDownloadShowsNoPicture()
    {
        Host.Boot(data);
        Host.Execute("tap btnClose");
        // The server is gone before the tap, so every download of iotd0 fails.
        server.Dispose();
        server = null;
        Host.Execute("tap btnImageOfTheDay");
        // Waits for three failure lines for iotd0, then half a second more for whatever follows
        // them.
        Assert.True(Engine.RunUntil(() => Engine.Log.Count(line => line.Contains("iotd0") && line.Contains(" failed: ")) == 3));
        Host.Execute("wait 0.5");
        Assert.IsType<ImageOfTheDayViewController>(NavigationController.TopController);
        Assert.Null(GameObject.Find("Picture_iotd0"));
        // The view's own back button returns to the menu.
        Host.Execute("tap btnBack");
        Assert.IsType<PlayPackageViewController>(NavigationController.TopController);
    }
}
