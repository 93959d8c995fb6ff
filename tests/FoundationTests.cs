/*
 * Tests single game classes on a fresh engine. StartEngine gives each test its own temporary data
 * folder and a 2048 x 1536 tablet screen. Reflection reaches private members and clears a cached
 * screen measure, so a test can change the screen partway through. The tests use the game's own
 * storage: settings and progress files are written, then read back after a Load or an Engine.Start
 * on the same folder. The DateGetterFromServer test starts a local game server for real HTTP
 * answers. Static game state such as GameState.Mode and FeatureManager.sharedInstance is set back
 * at the end of the tests that change it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Shared;
using DLC;
using GameProgress;
using SimpleJSON;
using UnityEngine;
using Utils.ServerUtils;
using Xunit;

/// <summary>
/// Two separate types, because a generic type's static members exist once per type argument, so the
/// found and the created singleton don't share an instance.
/// </summary>
public class CreatedSingleton : MonoSingleton<CreatedSingleton> { }
public class FoundSingleton : MonoSingleton<FoundSingleton> { }

/// <summary>The game's classes tested on their own: progress, field sizes, settings, helpers, special events, dates and prefabs.</summary>
public class FoundationTests
{
    /// <summary>
    /// Lets reflection reach private static fields and methods as well as private instance fields.
    /// </summary>
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    /// <summary>A fresh data folder on the tablet screen.</summary>
    private static string StartEngine()
    {
        string folder = Path.Combine(Path.GetTempPath(), "foundation-" + Guid.NewGuid().ToString("N"));
        Engine.Start(folder);
        SetScreen(2048, 1536, 264);
        return folder;
    }

    /// <summary>A new screen; ScreenSizeHelper measures the diagonal once per run, so that measure is dropped too.</summary>
    private static void SetScreen(int width, int height, float dpi)
    {
        Engine.SetScreen(width, height, dpi);
        // The field is named by a string, so renaming it in ScreenSizeHelper breaks this only at
        // run time.
        typeof(ScreenSizeHelper).GetField("_screenSize", Private).SetValue(null, 0f);
    }

    [Fact]
    public void GameProgressState_KeepsProgressInItsXmlFile()
    {
        StartEngine();
        // The path is read once per run, when the type is first used.
        string path = (string)typeof(GameProgressState).GetField("path", Private).GetValue(null);
        Assert.Equal(Path.GetFileName(URLManager.ProgressStoragePath), Path.GetFileName(path));
        // Deleting the file first makes Load prove that it creates the file.
        File.Delete(path);

        GameProgressState state = GameProgressState.Load();
        Assert.True(File.Exists(path));

        // Normal and rotation progress of the same picture are kept apart, so the second call
        // doesn't overwrite the first.
        state.AddProgress("PokemonArts", 2, 3, false);
        state.AddProgress("PokemonArts", 2, 1, true);
        GameProgressState loaded = GameProgressState.Load();
        Assert.Contains("<Package id=\"PokemonArts\">", File.ReadAllText(path));
        Assert.Equal(3, loaded.GetProgress("PokemonArts", 2).normalProgress);
        Assert.Equal(1, loaded.GetProgress("PokemonArts", 2).rotationProgress);
        // CollectProgress lists every index up to the highest one stored, with -1 for the
        // untouched pictures 0 and 1.
        Assert.Equal(new[] { -1, -1, 3 }, loaded.CollectProgress("PokemonArts", false));
        Assert.Equal(new[] { -1, -1, 1 }, loaded.CollectProgress("PokemonArts", true));

        // Unknown sets and pictures give fresh entries; progress never goes down.
        Assert.Equal(-1, loaded.GetProgress("Unknown", 0).normalProgress);
        Assert.Equal(-1, loaded.GetProgress("PokemonArts", 7).normalProgress);
        Assert.Empty(loaded.CollectProgress("Unknown", false));
        // Progress 0 after 3 is ignored, and the reloaded file still has 3.
        loaded.AddProgress("PokemonArts", 2, 0, false);
        Assert.Equal(3, GameProgressState.Load().GetProgress("PokemonArts", 2).normalProgress);

        // After a removal, "MyImages" is looked up by the picture's index, other sets by position.
        loaded.AddProgress("MyImages", 0, 2, false);
        loaded.AddProgress("MyImages", 1, 4, false);
        loaded.RemoveProgress("MyImages", 0);
        loaded.AddProgress("Other", 0, 2, false);
        loaded.AddProgress("Other", 1, 4, false);
        loaded.RemoveProgress("Other", 0);
        GameProgressState after = GameProgressState.Load();
        Assert.Equal(4, after.GetProgress("MyImages", 1).normalProgress);
        Assert.Equal(-1, after.GetProgress("MyImages", 0).normalProgress);
        // In "Other", the entry of index 1 moves up to position 0 after the removal, so index 1 is
        // empty and index 0 reads 4.
        Assert.Equal(-1, after.GetProgress("Other", 1).normalProgress);
        Assert.Equal(4, after.GetProgress("Other", 0).normalProgress);

        // Adding the removed picture again, into the gap, keeps the later picture's entry.
        after.AddProgress("MyImages", 0, 1, false);
        GameProgressState refilled = GameProgressState.Load();
        Assert.Equal(1, refilled.GetProgress("MyImages", 0).normalProgress);
        Assert.Equal(4, refilled.GetProgress("MyImages", 1).normalProgress);
    }

    [Fact]
    public void GameState_FieldSizesFollowTheScreen()
    {
        StartEngine();
        // Mode 4 with a reset limit gives the 150-piece tablet field checked below.
        GameState.Mode = 4;
        GameState.ResetPieciesLimit();

        Assert.False(ScreenSizeHelper.isSmartphone());
        // 15 x 10 = 150, the same count that _GetNumbersPiecesCount(4) gives.
        Assert.Equal(new GameFieldSize(15, 10), GameState.GetGameFieldSize());
        Assert.Equal(150, GameState._GetNumbersPiecesCount(4));
        Assert.Equal(new GameFieldSize(3, 2), GameState.GetGameFieldSize(9));

        // Phones use the table without the banner, as no-ads counts as bought.
        SetScreen(1920, 1080, 440);
        Assert.True(ScreenSizeHelper.isSmartphone());
        // On this phone screen the field is 16 x 7 = 112 pieces.
        Assert.Equal(new GameFieldSize(16, 7), GameState.GetGameFieldSize());
        Assert.Equal(new GameFieldSize(24, 11), GameState.GetPiecesCount(9));
        // The private method is called by reflection; Invoke boxes the result, and Assert.Equal
        // compares it through Equals.
        MethodInfo withBanner = typeof(GameState).GetMethod("GetPhoneFieldSizeWithBanner", Private);
        Assert.Equal(new GameFieldSize(9, 4), withBanner.Invoke(null, new object[] { 0 }));
        Assert.Equal(new GameFieldSize(3, 2), withBanner.Invoke(null, new object[] { 10 }));

        // Big screens over 1000 px high are tablets even when wide; small ones are phones even when not.
        SetScreen(2560, 1600, 200);
        // 1600 px high is over 1000 px, so the screen counts as a tablet; 1024 x 768 counts as a
        // phone.
        Assert.False(ScreenSizeHelper.isSmartphone());
        SetScreen(1024, 768, 200);
        Assert.True(ScreenSizeHelper.isSmartphone());
        SetScreen(2048, 1536, 264);
        // A limit of 0 reads back as 150, and ResetPieciesLimit also brings 20 back to 150.
        GameState.PiecesLimit = 0;
        Assert.Equal(150, GameState.PiecesLimit);
        GameState.PiecesLimit = 20;
        GameState.ResetPieciesLimit();
        Assert.Equal(150, GameState.PiecesLimit);

        // Mode 4 gives 1, mode 8 gives 0 and mode 12 gives 5; GameState is static, so Mode is set
        // back to 4 for later tests.
        Assert.Equal(1, GameState.maxOrder());
        GameState.Mode = 8;
        Assert.Equal(0, GameState.maxOrder());
        GameState.Mode = 12;
        Assert.Equal(5, GameState.maxOrder());
        GameState.Mode = 4;
    }

    [Fact]
    public void SettingsManager_KeepsValuesAcrossRestarts()
    {
        string folder = StartEngine();
        SettingsManager.SetString(SettingsManager.Email, "player@example.com");
        SettingsManager.SetInt(SettingsManager.NumberRun, 3);
        SettingsManager.SetBoolean(SettingsManager.IsFirstGameRun, true);
        SettingsManager.SetFloat(SettingsManager.volumeMusic, 0.5f);

        // Starting the engine again on the same folder acts as a restart, so the values below come
        // from storage.
        Engine.Start(folder);
        Assert.Equal("player@example.com", SettingsManager.GetString(SettingsManager.Email));
        Assert.Equal(3, SettingsManager.GetInt(SettingsManager.NumberRun));
        Assert.True(SettingsManager.GetBoolean(SettingsManager.IsFirstGameRun));
        Assert.Equal(0.5f, SettingsManager.GetFloat(SettingsManager.volumeMusic));

        // Absent keys give the defaults; booleans are ints, any non-zero reads true.
        Assert.Equal("none", SettingsManager.GetString("absent", "none"));
        Assert.Equal(0, SettingsManager.GetInt("absent"));
        Assert.True(SettingsManager.GetBoolean("absent", true));
        SettingsManager.SetBoolean("flag", false);
        Assert.False(SettingsManager.GetBoolean("flag", true));
        SettingsManager.SetInt("flag", 5);
        Assert.True(SettingsManager.GetBoolean("flag"));

        // Packages are up to date only with the stored version and the preprocessed flag.
        Assert.False(SettingsManager.isPackagesInActualState(0));
        // Version 2 with the preprocessed flag set is up to date for 2 but not for 3.
        SettingsManager.SetInt(SettingsManager.packagesVersion, 2);
        SettingsManager.SetBoolean(SettingsManager.isPackagesPreprocessed, true);
        Assert.True(SettingsManager.isPackagesInActualState(2));
        Assert.False(SettingsManager.isPackagesInActualState(3));

        // A new folder starts with no keys, which shows the settings live in the data folder.
        StartEngine();
        Assert.False(SettingsManager.HasKey(SettingsManager.Email));
    }

    [Fact]
    public void MathHelpers_CurvesMeshesCameraAndSizes()
    {
        StartEngine();
        var points = new[] { new Vector2(0, 0), new Vector2(1, 2), new Vector2(2, 0) };
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(2, 0) }, new[] { Bezier.xCurve(0, points), Bezier.xCurve(1, points) });
        // Quadratic Bezier at 0.5: 0.25·(0,0) + 0.5·(1,2) + 0.25·(2,0) = (1,1).
        Assert.Equal(new Vector2(1, 1), Bezier.xCurve(0.5f, points));
        // An empty point list gives the zero vector rather than an exception.
        Assert.Equal(new Vector2(0, 0), Bezier.xCurve(0.5f, new Vector2[0]));

        Mesh mesh = MeshToolbox.CreatePlaneMesh(4, 2);
        Assert.Equal(new[] { new Vector3(4, 2, 0), new Vector3(4, 0, 0), new Vector3(0, 2, 0), new Vector3(0, 0, 0) }, mesh.vertices);
        Assert.Equal(new[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0) }, mesh.uv);
        // The two triangles 0-1-2 and 2-1-3 share the edge between vertices 1 and 2.
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
        // Remapping to (0, 0, 0.5, 0.5) shrinks the uv into the lower-left quarter, so 1 becomes
        // 0.5.
        MeshToolbox.RemapPlane(mesh, 0, 0, 0.5f, 0.5f);
        Assert.Equal(new[] { new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0, 0) }, mesh.uv);

        SetScreen(2000, 1000, 264);
        new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 5;
        // An orthographic size of 5 is half the view height, so the height is 10 units and the
        // width 10 × 2000 / 1000 = 20.
        Assert.Equal(10f, CameraHelper.getViewportHeightUnits());
        Assert.Equal(20f, CameraHelper.getViewportWidthUnits());
        // 1000 px over 10 units is 100 px per unit, so 100 px is 1 unit, and 0.015 units is 1.5
        // px, which gives 1.
        Assert.Equal(1f, CameraHelper.pixelsToUnits(100), 4);
        Assert.Equal(1, CameraHelper.unitsToPixels(0.015f));

        // The extension method is called on a null list and gives false instead of throwing.
        Assert.False(((List<int>)null).IsContains(1));
        Assert.False(new List<int>().IsContains(1));
        Assert.True(new List<int> { 1, 2 }.IsContains(2));
    }

    [Fact]
    public void SceneHelpers_RandomSpriteDeleteButtonAndSingleton()
    {
        StartEngine();
        var holder = new GameObject("Stars");
        // RandomSprite is added while the holder is inactive, so it acts only once its fields are
        // set and the holder is activated.
        holder.SetActive(false);
        var sprites = Enumerable.Range(0, 5).Select(i => new GameObject("s" + i).AddComponent<UISprite>()).ToList();
        sprites.ForEach(s => s.transform.SetParent(holder.transform, false));
        var random = holder.AddComponent<RandomSprite>();
        random.spriteName = "star";
        random.spriteCount = 3;
        holder.SetActive(true);
        // The first three sprites get star0 to star2 in some order, and all five end up with a
        // star name.
        Assert.Equal(new[] { "star0", "star1", "star2" }, sprites.Take(3).Select(s => s.spriteName).OrderBy(n => n));
        Assert.All(sprites, s => Assert.StartsWith("star", s.spriteName));

        var buttonObject = new GameObject("Delete");
        var button = buttonObject.AddComponent<ButtonDeleteMyImagesPicture>();
        var android = new GameObject("btnAndroid");
        android.SetActive(false);
        // The private btnAndroid field is filled by reflection.
        typeof(ButtonDeleteMyImagesPicture).GetField("btnAndroid", Private).SetValue(button, android);
        buttonObject.SetActive(false);
        int clicks = 0;
        // Init(false) leaves the button hidden and sets no click handler.
        button.Init(false, go => clicks++);
        Assert.False(buttonObject.activeSelf);
        Assert.Null(UIEventListener.Get(android).onClick);
        // Init(true) shows both objects and wires the handler; calling it once counts one click.
        button.Init(true, go => clicks++);
        Assert.True(buttonObject.activeSelf && android.activeSelf);
        UIEventListener.Get(android).onClick(android);
        Assert.Equal(1, clicks);
        // Dispose takes the click handler off again.
        button.Dispose();
        Assert.Null(UIEventListener.Get(android).onClick);

        var found = new GameObject("Found").AddComponent<FoundSingleton>();
        // An instance that already exists in the scene is the one returned.
        Assert.Same(found, FoundSingleton.Instance);
        // With no instance, accessing Instance creates an object named after the type, and later
        // calls return the same one.
        CreatedSingleton created = CreatedSingleton.Instance;
        Assert.Equal("CreatedSingleton", created.gameObject.name);
        Assert.Same(created, CreatedSingleton.Instance);
        UnityEngine.Object.Destroy(created.gameObject);
        // Destroy takes effect only after a frame; Unity's == null is then true, so Instance no
        // longer gives the old object.
        Engine.Frame();
        Assert.True(CreatedSingleton.Instance == null);
    }

    private static string EventJson(string id, DateTime start, DateTime end, string platforms, string rewards)
    {
        // A fixed en-US month/day format keeps the dates independent of the machine's culture.
        string f(DateTime d) => d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US"));
        return "{\"id\":\"" + id + "\",\"version\":3,\"start_show\":\"" + f(start) + "\",\"end_show\":\"" + f(end) + "\","
            + "\"end_info_mode\":\"" + f(end.AddDays(1)) + "\",\"difficulty_phone\":1,\"difficulty_ipad\":2,\"rotation\":true,"
            + "\"available\":true,\"competition\":false,\"server_id_event\":7,\"completed_persent\":0.5,"
            + "\"content\":{\"package_id\":\"Halloween\",\"path_character\":\"c.png\",\"path_map_tutorial\":\"m.png\",\"path_btn_special_event\":\"b.png\"},"
            + "\"texts\":{\"translated_name_key\":\"Event.Name\",\"translated_tutorial_key\":\"Event.Tutorial\"},"
            + "\"task\":{\"time_before_next_task\":30,\"cost_task\":5},\"rewards\":[" + rewards + "],"
            + "\"localization\":[\"en\",\"de\"],\"platform\":[" + platforms + "]}";
    }

    [Fact]
    public void SpecialEvent_BuiltFromItsJson()
    {
        StartEngine();
        ContentLoader.Init();
        // Registers the set named by the event's package_id, as a special-event set.
        Content.AddPrepackagedPictureSet(new PictureSet { Alias = "Halloween", PictureSetType = PictureSetType.SPECIAL_EVENT });
        DateTime now = DateTime.Now;
        JSONNode node = JSON.Parse(EventJson("halloween_2024", now.AddDays(-1), now.AddDays(2), "\"ANDROID\"",
            "{\"id\":\"r1\",\"target\":0.25},{\"id\":\"r2\",\"target\":0.5}"));
        var specialEvent = new SpecialEvent(node);

        Assert.Equal("halloween_2024", specialEvent.Id);
        // Difficulty is 2 from difficulty_ipad, because the screen is a tablet.
        Assert.Equal(2, specialEvent.Difficulty);
        Assert.True(specialEvent.IsRotation && specialEvent.IsAvailable && !specialEvent.IsCompetition);
        Assert.Equal(7, specialEvent.ServerIdEvent);
        Assert.Equal("Halloween", specialEvent.Contents.PackageId);
        Assert.Equal("m.png", specialEvent.Contents.PathTutorialMap);
        Assert.Equal("Event.Tutorial", specialEvent.Texts.TranslatedTutorialKey);
        Assert.Equal(5, specialEvent.Task.CostTask);
        Assert.Equal(new[] { "r1", "r2" }, specialEvent.ListReward.Select(r => r.Id));
        Assert.Equal(new[] { 0.25f, 0.5f }, specialEvent.ListReward.Select(r => r.Target));
        Assert.Equal(new[] { "en", "de" }, specialEvent.SupportLang);
        // The window runs from yesterday to two days ahead, so the event is active and not
        // finished.
        Assert.False(specialEvent.IsFinished);
        Assert.True(specialEvent.IsActive);

        // A reward is new when first reached, then stays achieved; an update keeps achieved rewards by id.
        specialEvent.GiveAvailableRewards(0.3f);
        Assert.True(specialEvent.ListReward[0].IsAchieved && specialEvent.ListReward[0].IsFirstAchived);
        Assert.False(specialEvent.ListReward[1].IsAchieved);
        specialEvent.GiveAvailableRewards(0.3f);
        Assert.False(specialEvent.ListReward[0].IsFirstAchived);
        var update = new SpecialEvent(JSON.Parse(EventJson("halloween_2024", now.AddDays(-1), now.AddDays(-0.5), "\"ANDROID\"",
            "{\"id\":\"r3\",\"target\":0.9},{\"id\":\"r1\",\"target\":0.2}")));
        // The update brings its own order and targets, yet r1 stays achieved by its id; the new r3
        // is not achieved, and an end half a day ago finishes the event.
        specialEvent.UpdateEvent(update);
        Assert.Equal(new[] { "r3", "r1" }, specialEvent.ListReward.Select(r => r.Id));
        Assert.Equal(new[] { false, true }, specialEvent.ListReward.Select(r => r.IsAchieved));
        Assert.True(specialEvent.IsFinished);

        SpecialEventTask task = specialEvent.Task;
        task.WaitNextTask();
        Assert.True(task.IsWaitNextTask);
        // time_before_next_task 30 puts the end of the wait 30 minutes from now; the range allows
        // for the time the test takes.
        Assert.InRange(task.EndWaitTask, now.AddMinutes(29), now.AddMinutes(31));
        task.UpdateWaitTask();
        Assert.True(task.IsWaitNextTask);
        // With a zero wait, the update ends the wait and sets EndWaitTask to DateTime.MinValue.
        task.TimeBeforeNextTask = 0;
        task.WaitNextTask();
        task.UpdateWaitTask();
        Assert.False(task.IsWaitNextTask);
        Assert.Equal(DateTime.MinValue, task.EndWaitTask);
    }

    [Fact]
    public void SpecialEventHelper_PlatformDatesAndTimer()
    {
        StartEngine();
        DateTime now = DateTime.Now;
        Assert.True(SpecialEventHelper.IsAvailableSpecialEvent(JSON.Parse(EventJson("e", now.AddDays(-1), now.AddDays(1), "\"ANDROID\"", ""))));
        // An empty platform list is accepted, while an iOS-only list, a past window, a future
        // window and unreadable dates are refused.
        Assert.True(SpecialEventHelper.IsAvailableSpecialEvent(JSON.Parse(EventJson("e", now.AddDays(-1), now.AddDays(1), "", ""))));
        Assert.False(SpecialEventHelper.IsAvailableSpecialEvent(JSON.Parse(EventJson("e", now.AddDays(-1), now.AddDays(1), "\"IOS\"", ""))));
        Assert.False(SpecialEventHelper.IsAvailableSpecialEvent(JSON.Parse(EventJson("e", now.AddDays(-2), now.AddDays(-1), "\"ANDROID\"", ""))));
        Assert.False(SpecialEventHelper.IsAvailableSpecialEvent(JSON.Parse(EventJson("e", now.AddDays(1), now.AddDays(2), "\"ANDROID\"", ""))));
        Assert.False(SpecialEventHelper.IsAvailableSpecialEvent(JSON.Parse("{\"start_show\":\"yesterday\",\"end_show\":\"tomorrow\",\"platform\":[]}")));

        JSONNode node = JSON.Parse(EventJson("halloween_2024", now, now, "\"AMAZON\",\"ANDROID\"", ""));
        // The name halloween matches the event id halloween_2024, and christmas doesn't.
        Assert.True(SpecialEventHelper.IsLocalNotificationAvailable("halloween", node));
        Assert.False(SpecialEventHelper.IsLocalNotificationAvailable("christmas", node));

        // With days the timer shows days, hours and minutes; without days it shows hours, minutes
        // and seconds.
        Assert.Equal("01d 02h 03m", SpecialEventHelper.formatTimer(new TimeSpan(1, 2, 3, 4)));
        Assert.Equal("02h 03m 04s", SpecialEventHelper.formatTimer(new TimeSpan(0, 2, 3, 4)));
    }

    [Fact]
    public void DateGetterFromServer_ReadsLastModified()
    {
        StartEngine();
        int port = ServerTests.FreePort();
        string root = Path.Combine(AppContext.BaseDirectory, "data"), url = "http://127.0.0.1:" + port + "/";
        DateTime modified = File.GetLastWriteTimeUtc(Path.Combine(root, "content.json"));
        // Drops the part below a second, because an HTTP Last-Modified date carries whole seconds
        // only.
        modified = modified.AddTicks(-(modified.Ticks % TimeSpan.TicksPerSecond));
        using (GameServerProgram.Start(root, port))
        {
            using (var getter = new DateGetterFromServer(url + "content.json"))
            {
                Assert.True(getter.WebResponseSucsess);
                Assert.Equal(modified, getter.LastModifiedFileDate.ToUniversalTime());
            }
            using (var missing = new DateGetterFromServer(url + "missing.json"))
            {
                Assert.False(missing.WebResponseSucsess);
            }
        }

        // The server has stopped by here, so the request fails and the date falls back to about
        // the current time.
        using (var refused = new DateGetterFromServer(url + "content.json"))
        {
            Assert.False(refused.WebResponseSucsess);
            Assert.InRange(refused.LastModifiedFileDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
    }

    [Fact]
    public void InternetStatus_NeedsNetworkAndFeatureManager()
    {
        StartEngine();
        bool? answer = null;
        Assert.True(InternetStatus.IsInternetAvailable);
        // The network counts as reachable, but without a FeatureManager the ping answers false.
        InternetStatus.IsInternetAvailableByServerPing(a => answer = a);
        Assert.False(answer);

        FeatureManager.sharedInstance = new GameObject("FeatureManager").AddComponent<FeatureManager>();
        InternetStatus.IsInternetAvailableByServerPing(a => answer = a);
        Assert.True(answer);

        // Unreachable network makes both checks false even with a FeatureManager; the static is
        // cleared for later tests.
        Engine.Reachability = NetworkReachability.NotReachable;
        Assert.False(InternetStatus.IsInternetAvailable);
        InternetStatus.IsInternetAvailableByServerPing(a => answer = a);
        Assert.False(answer);
        FeatureManager.sharedInstance = null;
    }

    [Fact]
    public void PrefabsManager_LoadsDeclaredPrefabs()
    {
        StartEngine();
        Assert.NotNull(PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.POP_UP_OK_VIEW));
        // An undeclared prefab gives null and logs that it is not declared.
        Assert.Null(PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.STORE_COINS_ITEM));
        Assert.Contains(Engine.Log, line => line.Contains("Prefab STORE_COINS_ITEM not declared"));
        Assert.Null(PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.MAGNET_VIEW));
    }
}
