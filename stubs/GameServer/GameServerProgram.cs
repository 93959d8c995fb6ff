// Stand-in for the game's server: serves the files of its data folder (content JSON, special events, pictures, covers)
// with Last-Modified, and the special-event leaderboard /offers/set|add|list/{hardwareId}?event=N[&score=S].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class GameServerProgram
{
    /// <summary>
    /// Serves dataFolder on http://127.0.0.1:port/ until the returned object is disposed. Scores live in memory.
    /// Pictures (.png) are answered after pictureDelayMs, like a slow network.
    /// </summary>
    public static IDisposable Start(string dataFolder, int port, int pictureDelayMs = 0)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var scores = new Dictionary<int, Dictionary<string, int>>();
        var root = Path.GetFullPath(dataFolder) + Path.DirectorySeparatorChar;
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Answer(context, root, scores, pictureDelayMs)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string root, Dictionary<int, Dictionary<string, int>> scores, int pictureDelayMs)
    {
        var request = context.Request;
        var response = context.Response;
        try
        {
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            var parts = path.Trim('/').Split('/');
            byte[] body = null;
            if (parts.Length == 3 && parts[0] == "offers")
            {
                body = Encoding.UTF8.GetBytes(Leaderboard(parts[1], parts[2], request.QueryString, scores));
                response.ContentType = "application/json";
            }
            else
            {
                var file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
                if (file.StartsWith(root) && File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                    bool picture = file.EndsWith(".png");
                    if (picture) Thread.Sleep(pictureDelayMs);
                    response.Headers.Set(HttpResponseHeader.LastModified, File.GetLastWriteTimeUtc(file).ToString("R"));
                    response.ContentType = picture ? "image/png" : "application/json";
                }
            }
            response.StatusCode = body == null ? 404 : 200;
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + response.StatusCode);
            if (body != null)
            {
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(request.Url + " failed: " + e.Message);
            response.StatusCode = 500;
        }
        response.Close();
    }

    /// <summary>
    /// set: the player's score becomes S; add: S is added; list: every score of the event, best first, as
    /// [{"score":S,"offer":N,"player":{"hardwareId":..,"name":..,"avatar":..}}]. set/add answer the player's row.
    /// </summary>
    static string Leaderboard(string action, string hardwareId, System.Collections.Specialized.NameValueCollection query,
        Dictionary<int, Dictionary<string, int>> scores)
    {
        int eventId = int.Parse(query["event"]);
        int score;
        int.TryParse(query["score"], out score);
        lock (scores)
        {
            Dictionary<string, int> table;
            if (!scores.TryGetValue(eventId, out table))
            {
                scores[eventId] = table = new Dictionary<string, int>();
            }
            int current;
            table.TryGetValue(hardwareId, out current);
            switch (action)
            {
                case "set": table[hardwareId] = score; break;
                case "add": table[hardwareId] = current + score; break;
                case "list":
                    return "[" + string.Join(",", table.OrderByDescending(row => row.Value).Select(row => Row(eventId, row.Key, row.Value))) + "]";
                default: throw new ArgumentException("unknown action " + action);
            }
            return Row(eventId, hardwareId, table[hardwareId]);
        }
    }

    static string Row(int eventId, string hardwareId, int score)
    {
        return "{\"score\":" + score + ",\"offer\":" + eventId + ",\"player\":{\"hardwareId\":\"" + hardwareId +
               "\",\"name\":\"" + hardwareId + "\",\"avatar\":\"\"}}";
    }

    /// <summary>
    /// dotnet run --project stubs/GameServer -- PORT [dataFolder [pictureDelayMs]]   (default folder: data beside the binary)
    /// </summary>
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5127;
        string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
        using (Start(folder, port, args.Length > 2 ? int.Parse(args[2]) : 0))
        {
            Console.WriteLine("Game server on http://127.0.0.1:" + port + " serving " + Path.GetFullPath(folder) + " (Ctrl+C stops)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
