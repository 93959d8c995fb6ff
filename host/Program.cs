/*
 * Lets the game's scripts run without a device. Main reads the flags, and Boot starts Engine,
 * registers the three scene builders and runs frames until the menu is up. After that, each line
 * of standard input goes to Execute, which turns a verb into Engine or NGUI calls and usually runs
 * a few frames afterwards. The scene builders recreate each scene's objects, and Add and SetField
 * fill inspector fields before any Awake runs. FreshStatics resets game statics so a later Boot in
 * the same process starts as a new process would. Find and PrintScreen let commands name objects
 * and show what is visible.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts.Shared.Engine.UI;
using Game.UI;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the game's scripts. It builds each scene as Unity's scene file would hold it,
/// runs the frame loop and takes the device's input from commands, one a line (standard input for the program).
/// </summary>
public static partial class Host
{
    /// <summary>
    /// Kept across scenes (its OnDestroy ends the first session), made with the first menu; so is FeatureManager (its
    /// features are set up once a session; InternetStatus reads it).
    /// </summary>
    private static GameObject statistics;

    /// <summary>
    /// Returns 2 on any unknown argument, otherwise 0 once input ends or the app quits.
    /// </summary>
    public static int Main(string[] args)
    {
        // With no local application data folder (an empty path), the data goes to a relative
        // "gamedata" folder.
        string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        string data = appData.Length > 0 ? Path.Combine(appData, "JigsawPuzzle") : "gamedata";
        bool phone = false, online = true;
        for (int i = 0; i < args.Length; i++)
        {
            // A trailing --data with no value after it falls through to the usage branch, as does
            // any other word.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--phone") phone = true;
            else if (args[i] == "--offline") online = false;
            else
            {
                Console.Error.WriteLine("usage: host [--data DIR] [--phone] [--offline] < commands");
                return 2;
            }
        }
        Boot(data, phone, online);
        string line;
        // Reading stops at the end of input or once Engine reports the app has quit, so later
        // lines are left unread.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Each line is echoed with "> " before it runs, so the output reads as a transcript of
            // commands and their replies.
            Console.WriteLine("> " + line);
            Execute(line);
        }
        return 0;
    }

    /// <summary>Starts the app on the data folder and runs frames until the menu shows (at most 20 s).</summary>
    public static void Boot(string dataFolder, bool phone = false, bool online = true)
    {
        Engine.Start(dataFolder);
        // The screen and reachability are set before any scene loads, so the first scene's scripts
        // already see them.
        if (phone) Engine.SetScreen(1920, 1080, 440f);
        if (!online) Engine.Reachability = NetworkReachability.NotReachable;
        // Clears statics left from an earlier Boot in this process before any scene script can
        // read them.
        FreshStatics();
        // Each scene name maps to the builder that recreates its objects when Engine loads that
        // scene.
        Engine.RegisterScene("loading", BuildLoadingScene);
        Engine.RegisterScene(URLManager.MENU_SCENE, BuildMenuScene);
        Engine.RegisterScene("game", BuildGameScene);
        Engine.LoadScene("loading");
        // Waits for three things together: the menu is the active scene, a screen is on the
        // navigation stack and the loading view is hidden, with 20 seconds as the limit.
        Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == URLManager.MENU_SCENE
                              && NavigationController.TopController != null && !UIManager.IsLoadingViewShown, 20f);
    }

    /// <summary>Runs one device command (then ~0.3 s of frames) and returns what it printed.</summary>
    public static string Execute(string commandLine)
    {
        // Every message goes both to the console and to the returned text, so an in-process caller
        // gets what a command printed.
        var output = new StringBuilder();
        Action<string> say = text =>
        {
            Console.WriteLine(text);
            output.AppendLine(text);
        };
        // The line is split once here only to get the verb, which decides how the line is split
        // again below.
        string[] words = commandLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return string.Empty;
        // send keeps up to four parts (verb, object, method, message), so its message may hold
        // spaces; other verbs keep three, so for example "type Name Ann Lee" gives a[2] = "Ann
        // Lee".
        string[] a = commandLine.Trim().Split(' ', words[0] == "send" ? 4 : 3, StringSplitOptions.RemoveEmptyEntries);
        // The second word is looked up as the target for every verb, including ones that don't use
        // it; a one-word line gives null.
        GameObject target = a.Length > 1 ? Find(a[1]) : null;
        // This is the shared error prefix; a one-word line gives "verb: what?".
        string missing = a.Length > 1 ? words[0] + ": no active object " + a[1] : words[0] + ": what?";
        switch (words[0])
        {
            case "tap":
                // The OnClick message is sent straight to the object with no hit test, so a
                // covered widget can still be tapped.
                if (target != null) UICamera.Notify(target, "OnClick", null);
                else say(missing);
                break;
            case "type":
                // The input may be on the named object itself or on any of its children.
                UIInput input = target != null ? target.GetComponentInChildren<UIInput>() : null;
                if (input != null && a.Length > 2) input.value = a[2];
                else say(missing + " with an input, or no text");
                break;
            case "slide":
                UIProgressBar bar = target != null ? target.GetComponent<UIProgressBar>() : null;
                // The value is parsed with the invariant culture, so "0.5" works in any locale;
                // sliders also match here because NGUI's UISlider derives from UIProgressBar.
                if (bar != null && a.Length > 2 && float.TryParse(a[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) bar.value = value;
                else say(missing + " with a slider, or no value");
                break;
            case "back": Engine.PressBack(); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "install":
                if (a.Length > 1) Engine.InstalledApps.Add(a[1]);
                else say("install: which package?");
                break;
            case "send":
                // Fails with a message when fewer than three parts are given or Engine finds no
                // object of that name; the message part may be left out.
                if (a.Length < 3 || !Engine.SendNativeMessage(a[1], a[2], a.Length > 3 ? a[3] : string.Empty)) say("send: no object " + (a.Length > 1 ? a[1] : "given"));
                break;
            case "wait":
                if (a.Length > 1 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
                else say("wait: how many seconds?");
                // Returning here means wait, screen, quit and unknown verbs skip the 0.3 s of
                // frames that the other verbs get at the end.
                return output.ToString();
            case "screen":
                PrintScreen(say);
                return output.ToString();
            case "quit":
                Application.Quit();
                return output.ToString();
            default:
                say("unknown command: " + commandLine);
                return output.ToString();
        }
        // Runs frames so that effects of the command arriving a frame or more later have happened
        // before the next command.
        Engine.Run(0.3f);
        return output.ToString();
    }

    private static void BuildLoadingScene()
    {
        GameObject root = BuildUiRoot();
        NGUITools.AddChild(root, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.LOADING_VIEW));
        // packagesVersion is set through reflection before ImagesSaver wakes, as a scene file
        // would hold it.
        Add<ImagesSaver>("ImagesSaver", saver => SetField(saver, "packagesVersion", 1));
    }

    private static void BuildMenuScene()
    {
        BuildUiRoot();
        // Statistics and FeatureManager are made only with the first menu and survive later scene
        // loads, so coming back from the game scene does not make second copies.
        if (statistics == null)
        {
            statistics = new GameObject("Statistics", typeof(Assets.Scripts.Shared.Statistics.Statistics));
            UnityEngine.Object.DontDestroyOnLoad(statistics);
            // The feature set is chosen by writing CurrentVersion before FeatureManager wakes.
            UnityEngine.Object.DontDestroyOnLoad(Add<FeatureManager>("FeatureManager", features => SetField(features, "CurrentVersion", FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_ANDROID)));
        }
        Add<LoadingTipsManager>("LoadingTipsManager", tips => tips.tipsFile = Resources.Load<TextAsset>("Configs/tips"));
        new GameObject("BackgroundMusicSource", typeof(AudioSource), typeof(BackgroundMusicSource));
        new GameObject("MusicPlayer", typeof(AudioSource), typeof(MusicPlayer));
        new GameObject("ApplicationsRewarder", typeof(ApplicationsRewarder));
        new GameObject("BroadscastReceiverRegister", typeof(BroadscastReceiverRegister));
        new GameObject("SharingListener", typeof(Utils.SharingListener));
        new GameObject("GameManager", typeof(GameManager));
    }

    /// <summary>The UI root every view hangs under (ServiceLocator publishes it).</summary>
    private static GameObject BuildUiRoot()
    {
        return new GameObject("UIRoot", typeof(UIRoot), typeof(ServiceLocator));
    }

    /// <summary>An object with the component, its inspector fields set before it wakes (as a scene file holds them).</summary>
    private static T Add<T>(string name, Action<T> setup) where T : Component
    {
        var go = new GameObject(name);
        // The object stays inactive while the component is added, so its Awake waits until setup
        // has filled the fields; SetActive(true) then wakes it.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setup(component);
        go.SetActive(true);
        return component;
    }

    private static void SetField(object target, string field, object value)
    {
        // This reaches public and private instance fields alike; a field name that doesn't exist
        // gives a null FieldInfo, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>The game's statics that outlive Engine.Start, set as a new process has them.</summary>
    private static void FreshStatics()
    {
        GameState.PictureSetAlias = string.Empty;
        GameState.Mode = 4;
        GameManager.IsOpenedLastPlayerPackage = false;
        FeatureManager.UsedFeature.Clear();
        typeof(ScreenSizeHelper).GetField("_screenSize", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
        // Clearing each singleton's _instance lets it be created again for this run instead of
        // keeping the one from the earlier run.
        foreach (Type kept in new[] { typeof(DLC.ManagerSpecialEvents), typeof(DLC.ManagerSpecialOffer), typeof(SpecialEventTableRecordsManager) })
            kept.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        ((System.Collections.IDictionary)typeof(PrefabsManager).GetField("PrefabsStorage", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    /// <summary>The active object of that name: in the top screen's view first, then anywhere in the scene.</summary>
    private static GameObject Find(string name)
    {
        ViewControllerBase top = NavigationController.TopController;
        IEnumerable<GameObject> roots = Engine.RootObjects;
        // The top screen's view is searched first, so a name shared with another object resolves
        // to the widget on the visible screen.
        if (top != null) roots = new[] { top.ViewObject }.Concat(roots);
        // GetComponentsInChildren without includeInactive skips inactive objects, so only active
        // ones match; the result is null when none does.
        return roots.SelectMany(root => root.GetComponentsInChildren<Transform>()).FirstOrDefault(t => t.name == name)?.gameObject;
    }

    /// <summary>The display: the active objects that show something or hold others, as an indented tree.</summary>
    private static void PrintScreen(Action<string> say)
    {
        ViewControllerBase top = NavigationController.TopController;
        // The header names the active scene and, when there is one, the top screen's controller
        // type.
        say("[scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + (top != null ? ", top " + top.GetType().Name : "") + "]");
        foreach (GameObject root in Engine.RootObjects) Print(root.transform, 0, say);
    }

    private static void Print(Transform t, int depth, Action<string> say)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        string shows = string.Concat(t.GetComponents<Component>().Select(Describe));
        // Leaves with nothing to show are skipped, but an object with children is printed even
        // without a description of its own, so the tree keeps its shape.
        if (shows.Length == 0 && t.childCount == 0) return;
        // Indents two spaces per level of depth.
        say(new string(' ', depth * 2) + t.name + shows);
        foreach (Transform child in t) Print(child, depth + 1, say);
    }

    private static string Describe(Component c)
    {
        // The first matching case wins, so UISprite and UITexture are tested before their base
        // UIBasicSprite, that before UIWidget, and UISlider before UIProgressBar.
        switch (c)
        {
            // Newlines become " / " so each label stays on one output line.
            case UILabel label: return " \"" + label.text.Replace("\n", " / ") + "\"";
            case UISprite sprite: return " [sprite " + sprite.spriteName + Flip(sprite) + "]";
            case UITexture texture: return " [texture " + (texture.mainTexture != null ? texture.mainTexture.name : "none") + "]";
            case UIBasicSprite sprite: return " [sprite" + Flip(sprite) + "]";
            case UIWidget _: return " [widget]";
            case UIToggle toggle: return toggle.value ? " [on]" : " [off]";
            // Prints at most two decimals in the invariant culture; for example 0.666 prints as
            // 0.67.
            case UISlider slider: return " [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            case UIProgressBar bar: return " [bar " + bar.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            case UIInput input: return " [input \"" + input.value + "\"]";
            case UIButton _: return " [button]";
            case UIScrollView scroll: return " [scroll " + scroll.transform.localPosition.x + "," + scroll.transform.localPosition.y + "]";
            // Only listeners that have a click handler are marked, which shows what tap can act
            // on.
            case UIEventListener listener when listener.onClick != null: return " [tap]";
            default: return string.Empty;
        }
    }

    private static string Flip(UIBasicSprite sprite)
    {
        return sprite.flip == UIBasicSprite.Flip.Nothing ? "" : " flipped " + sprite.flip;
    }
}
