// Stand-in for the cross-promotion server that CrossMarketingManager asks: answers POST /get_url and serves blank images.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

/// <summary>
/// An HTTP server (HttpListener) on 127.0.0.1 at the port given as its argument. POST /get_url with the form
/// field game_id answers that game's entry from games.json (beside the program) as JSON, its game_img made an
/// absolute URL on this server; an unknown or missing game_id answers 404. Any other request answers a blank
/// placeholder PNG.
/// </summary>
static class Program
{
    // A 1x1 opaque white PNG.
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mP4DwQACfsD/Wj6HMwAAAAASUVORK5CYII=");

    static int Main(string[] args)
    {
        string prefix = "http://127.0.0.1:" + int.Parse(args[0]) + "/";
        string dataPath = Path.Combine(AppContext.BaseDirectory, "games.json");
        var games = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(dataPath));

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Cross-promotion server listening on " + prefix + " (" + games.Count + " games)");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath);
            byte[] content = BlankPng;
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/get_url")
            {
                string body = new StreamReader(request.InputStream).ReadToEnd();
                Dictionary<string, string> known;
                if (games.TryGetValue(HttpUtility.ParseQueryString(body)["game_id"] ?? "", out known))
                {
                    Dictionary<string, string> entry = new Dictionary<string, string>(known);
                    entry["game_img"] = prefix.TrimEnd('/') + entry["game_img"];
                    content = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(entry));
                }
                else
                {
                    response.StatusCode = 404;
                    content = Encoding.UTF8.GetBytes("{\"error\":\"unknown game_id\"}");
                }
            }
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
            response.Close();
        }
    }
}
