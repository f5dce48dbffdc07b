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
/// absolute URL on this server, and 404 for an unknown id. Any other request answers a blank placeholder PNG. One request per connection.
/// </summary>
static class Program
{
    // A 1x1 opaque white PNG.
    static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mP4DwQACfsD/Wj6HMwAAAAASUVORK5CYII=");

    static Dictionary<string, Dictionary<string, string>> games;

    static int Main(string[] args)
    {
        int port = int.Parse(args[0]);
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
            NetworkStream stream = client.GetStream();
            string method, path, body;
            if (!ReadRequest(stream, out method, out path, out body))
            {
                return;
            }
            Console.WriteLine(method + " " + path);
            byte[] content = Answer(method, path, body, port);
            WriteResponse(stream, content == null ? "404 Not Found" : "200 OK", content ?? Encoding.UTF8.GetBytes("{\"error\":\"unknown game_id\"}"));
        }
    }

    static byte[] Answer(string method, string path, string body, int port)
    {
        if (method == "POST" && path == "/get_url")
        {
            Dictionary<string, string> known;
            if (!games.TryGetValue(FormField(body, "game_id"), out known))
            {
                return null;
            }
            Dictionary<string, string> entry = new Dictionary<string, string>(known);
            entry["game_img"] = "http://127.0.0.1:" + port + entry["game_img"];
            return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(entry));
        }
        return BlankPng;
    }

    // The value of one field of an application/x-www-form-urlencoded body.
    static string FormField(string body, string name)
    {
        foreach (string pair in body.Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (pair.Substring(0, eq) == name)
            {
                return pair.Substring(eq + 1);
            }
        }
        return null;
    }

    // Reads the request line, the headers and a Content-Length body; false for a connection that sends nothing.
    static bool ReadRequest(Stream stream, out string method, out string path, out string body)
    {
        method = path = body = null;
        string requestLine = ReadLine(stream);
        if (string.IsNullOrEmpty(requestLine))
        {
            return false;
        }
        string[] parts = requestLine.Split(' ');
        method = parts[0];
        path = parts[1];
        int length = 0;
        string line;
        while (!string.IsNullOrEmpty(line = ReadLine(stream)))
        {
            int colon = line.IndexOf(':');
            if (line.Substring(0, colon).Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                length = int.Parse(line.Substring(colon + 1));
            }
        }
        byte[] bytes = new byte[length];
        int read = 0;
        while (read < length)
        {
            read += stream.Read(bytes, read, length - read);
        }
        body = Encoding.UTF8.GetString(bytes);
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

    static void WriteResponse(Stream stream, string status, byte[] content)
    {
        string head = "HTTP/1.1 " + status + "\r\n"
            + "Content-Length: " + content.Length + "\r\n"
            + "Connection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(content, 0, content.Length);
        stream.Flush();
    }
}
