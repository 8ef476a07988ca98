// Stands in for the game's web server (KG/Register.php, KG/CanWork.php, KG/Update.php, KG/Buy.php):
// a loopback HttpListener answering each request with the plain-text reply held for its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
    public int Port { get; }
    public readonly Dictionary<string, string> Replies = new Dictionary<string, string>();
    public List<(string Path, Dictionary<string, string> Fields)> Requests = new List<(string, Dictionary<string, string>)>();
    readonly HttpListener listener = new HttpListener();

    public GameServer(int port)
    {
        Port = port;
        Replies["KG/Register.php"] = "ok";
        Replies["KG/CanWork.php"] = "ok";
        Replies["KG/Update.php"] = "1#" + Url("update");
        Replies["KG/Buy.php"] = "ok";
        listener.Prefixes.Add(Url(""));
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public string Url(string path) => "http://127.0.0.1:" + Port + "/" + path;

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public List<(string Path, Dictionary<string, string> Fields)> Received()
    {
        lock (Requests) return new List<(string, Dictionary<string, string>)>(Requests);
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try { Answer(ctx); } catch (Exception) { }
        }
    }

    void Answer(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
        string body;
        using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
        var fields = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
            fields[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
        }
        lock (Requests) Requests.Add((path, fields));
        string reply;
        bool known;
        lock (Replies) known = Replies.TryGetValue(path, out reply);
        byte[] bytes = Encoding.UTF8.GetBytes(known ? reply ?? "" : "");
        ctx.Response.StatusCode = known ? 200 : 404;
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    public void Dispose()
    {
        try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
    }
}
