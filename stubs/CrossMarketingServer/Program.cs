// Stand-in for the cross-promotion server that CrossMarketingManager asks: answers POST /get_url and serves blank images.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// A minimal HTTP/1.1 server bound to 127.0.0.1 on the port given as its argument. POST /get_url with the form
/// field game_id answers that game's entry from games.json (beside the program) as JSON, its game_img made an
/// absolute URL on this server under the request's own Host; an unknown id answers 404 with an error.
/// GET /img/NAME.png answers a blank placeholder PNG. One request per connection.
/// </summary>
static class Program
{
    // A 1x1 opaque white PNG.
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mP4DwQACfsD/Wj6HMwAAAAASUVORK5CYII=");

    static Dictionary<string, Dictionary<string, string>> games;

    static int Main(string[] args)
    {
        int port;
        if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
        {
            Console.Error.WriteLine("usage: CrossMarketingServer PORT");
            return 2;
        }
        string dataPath = Path.Combine(AppContext.BaseDirectory, "games.json");
        games = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(dataPath));

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Cross-promotion server listening on http://127.0.0.1:" + port + "/ (" + games.Count + " games)");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client, port));
        }
    }

    static void Serve(TcpClient client, int port)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                string method, path, host, body;
                if (!ReadRequest(stream, out method, out path, out host, out body))
                {
                    return;
                }
                if (host == null)
                {
                    host = "127.0.0.1:" + port;
                }
                int status;
                string contentType;
                byte[] content = Answer(method, path, host, body, out status, out contentType);
                Console.WriteLine(method + " " + path + " -> " + status);
                WriteResponse(stream, status, contentType, content);
            }
            catch (IOException)
            {
                // The client went away.
            }
        }
    }

    static byte[] Answer(string method, string path, string host, string body, out int status, out string contentType)
    {
        contentType = "application/json; charset=utf-8";
        if (method == "POST" && path == "/get_url")
        {
            string gameId = FormField(body, "game_id");
            Dictionary<string, string> game;
            if (gameId == null || !games.TryGetValue(gameId, out game))
            {
                status = 404;
                return Json(new Dictionary<string, string> { { "error", "unknown game_id" } });
            }
            Dictionary<string, string> entry = new Dictionary<string, string>(game);
            string img;
            if (entry.TryGetValue("game_img", out img) && img.StartsWith("/"))
            {
                entry["game_img"] = "http://" + host + img;
            }
            status = 200;
            return Json(entry);
        }
        if (method == "GET" && path.StartsWith("/img/") && path.EndsWith(".png") && path.IndexOf('/', 5) < 0)
        {
            status = 200;
            contentType = "image/png";
            return BlankPng;
        }
        status = 404;
        return Json(new Dictionary<string, string> { { "error", "not found" } });
    }

    static byte[] Json(Dictionary<string, string> value)
    {
        return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value));
    }

    // The value of one field of an application/x-www-form-urlencoded body, or null.
    static string FormField(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && Decode(pair.Substring(0, eq)) == name)
            {
                return Decode(pair.Substring(eq + 1));
            }
        }
        return null;
    }

    static string Decode(string text)
    {
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    // Reads the request line, the headers and a Content-Length body; the path is without its query.
    static bool ReadRequest(Stream stream, out string method, out string path, out string host, out string body)
    {
        method = path = host = body = null;
        string requestLine = ReadLine(stream);
        if (string.IsNullOrEmpty(requestLine))
        {
            return false;
        }
        string[] parts = requestLine.Split(' ');
        if (parts.Length < 2)
        {
            return false;
        }
        method = parts[0];
        path = parts[1];
        int query = path.IndexOf('?');
        if (query >= 0)
        {
            path = path.Substring(0, query);
        }
        int length = 0;
        string line;
        while (!string.IsNullOrEmpty(line = ReadLine(stream)))
        {
            int colon = line.IndexOf(':');
            if (colon <= 0)
            {
                continue;
            }
            string name = line.Substring(0, colon).Trim();
            string value = line.Substring(colon + 1).Trim();
            if (name.Equals("Host", StringComparison.OrdinalIgnoreCase))
            {
                host = value;
            }
            else if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                int.TryParse(value, out length);
            }
        }
        byte[] bytes = new byte[Math.Max(0, Math.Min(length, 1 << 20))];
        int read = 0;
        while (read < bytes.Length)
        {
            int n = stream.Read(bytes, read, bytes.Length - read);
            if (n == 0)
            {
                break;
            }
            read += n;
        }
        body = Encoding.UTF8.GetString(bytes, 0, read);
        return true;
    }

    // One line ended by LF (a CR before it is dropped); null at the end of the stream.
    static string ReadLine(Stream stream)
    {
        List<byte> bytes = new List<byte>();
        int b;
        while ((b = stream.ReadByte()) >= 0 && b != '\n')
        {
            bytes.Add((byte)b);
        }
        if (b < 0 && bytes.Count == 0)
        {
            return null;
        }
        if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r')
        {
            bytes.RemoveAt(bytes.Count - 1);
        }
        return Encoding.ASCII.GetString(bytes.ToArray());
    }

    static void WriteResponse(Stream stream, int status, string contentType, byte[] content)
    {
        string reason = status == 200 ? "OK" : "Not Found";
        string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
            + "Content-Type: " + contentType + "\r\n"
            + "Content-Length: " + content.Length + "\r\n"
            + "Connection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(content, 0, content.Length);
        stream.Flush();
    }
}
