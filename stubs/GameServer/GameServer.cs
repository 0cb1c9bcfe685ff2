// Stand-in for the game server (service not rebuilt): a small HTTP server on this machine's loopback that answers the join request, started on first use.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class GameServer
{
    static readonly object gate = new object();
    static string url;

    public static string Url
    {
        get
        {
            lock (gate)
            {
                if (url == null) url = Start();
                return url;
            }
        }
    }

    static string Start()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServer" }.Start();
        return "http://127.0.0.1:" + port + "/";
    }

    static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string request = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            string reply;
            try
            {
                reply = Answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath, request, ref status);
            }
            catch (Exception e)
            {
                status = 400;
                reply = "{\"result\":\"error\",\"message\":" + JsonSerializer.Serialize(e.Message) + "}";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static string Answer(string method, string path, string request, ref int status)
    {
        if (method != "POST" || path != "/user/v1/join")
        {
            status = 404;
            return "{\"result\":\"error\",\"message\":\"not found\"}";
        }
        using (JsonDocument json = JsonDocument.Parse(request))
        {
            int gameId = json.RootElement.GetProperty("game_id").GetInt32();
            return "{\"result\":\"ok\",\"gameId\":" + gameId + "}";
        }
    }
}
