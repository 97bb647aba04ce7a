// Stand-in for the studio's own cross-promotion ad server: a small HTTP server on a loopback
// port, in the host's process. POST myAds/sendClickAds.php answers the form's `command`
// (internetConnect: online; checkNewAds: its ad number; checkLinkGame: its game link;
// clickAds: counts the click); GET myAds/AdsBaner_<line>.png gives a small blank PNG.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

public sealed class AdServer : IDisposable
{
    /// <summary>The ad number the server gives; a device that stored another shows the banner.</summary>
    public int Number = 1;
    /// <summary>The game link the server gives for the banner.</summary>
    public string Link = "com.example.other";
    int requests, clicks;
    HttpListener listener;

    /// <summary>Requests answered, of any kind.</summary>
    public int Requests { get { return requests; } }
    /// <summary>Clicks counted (clickAds).</summary>
    public int Clicks { get { return clicks; } }
    /// <summary>The address of its myAds folder, the game's serverAds; kept after Stop.</summary>
    public string Address { get; private set; }

    /// <summary>Starts listening on a free loopback port.</summary>
    public AdServer Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Address = "http://127.0.0.1:" + port + "/myAds/";
        Task.Run(Listen);
        return this;
    }

    /// <summary>Stops listening: the address no longer answers.</summary>
    public void Stop()
    {
        listener?.Close();
        listener = null;
    }

    public void Dispose() { Stop(); }

    async Task Listen()
    {
        var own = listener;
        while (own.IsListening)
        {
            HttpListenerContext context;
            try { context = await own.GetContextAsync(); }
            catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        Interlocked.Increment(ref requests);
        var request = context.Request;
        string path = request.Url.AbsolutePath;
        byte[] body = null;
        if (request.HttpMethod == "POST" && path == "/myAds/sendClickAds.php")
        {
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            string reply = Command(System.Web.HttpUtility.ParseQueryString(reader.ReadToEnd())["command"]);
            if (reply != null) body = Encoding.UTF8.GetBytes(reply);
        }
        else if (request.HttpMethod == "GET" && Regex.IsMatch(path, @"^/myAds/AdsBaner_\d+\.png$"))
        {
            body = BlankPng(4, 4);
            context.Response.ContentType = "image/png";
        }
        context.Response.StatusCode = body == null ? 404 : 200;
        body ??= Encoding.UTF8.GetBytes("not found");
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    string Command(string command)
    {
        switch (command)
        {
            case "internetConnect": return "online";
            case "checkNewAds": return Number.ToString();
            case "checkLinkGame": return Link;
            case "clickAds": Interlocked.Increment(ref clicks); return "ok";
            default: return null;
        }
    }

    /// <summary>A white greyscale PNG of that size, with real chunks and checksums.</summary>
    static byte[] BlankPng(int width, int height)
    {
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8;
        var rows = new byte[(width + 1) * height];
        for (int i = 0; i < rows.Length; i++) rows[i] = i % (width + 1) == 0 ? (byte)0 : (byte)255;
        var pixels = new MemoryStream();
        using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) z.Write(rows, 0, rows.Length);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        var typed = new byte[4 + data.Length];
        Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
        data.CopyTo(typed, 4);
        var number = new byte[4];
        BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
        png.Write(number);
        png.Write(typed);
        BinaryPrimitives.WriteUInt32BigEndian(number, Crc(typed));
        png.Write(number);
    }

    static uint Crc(byte[] data)
    {
        uint c = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return ~c;
    }
}
