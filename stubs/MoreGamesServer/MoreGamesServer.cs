// Stand-in for the more-games web server, which can't be had here: on loopback, at a port that is a
// setting, it serves the files of its www folder (the games list, the icons and the answer for a paid
// app), writing its own address where a file says {server}, and keeps each form POSTed to it,
// answering with that form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class MoreGamesServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string folder = Path.Combine(AppContext.BaseDirectory, "MoreGamesServer", "www");

    public readonly List<string> posted = new List<string>();
    public string url { get; }

    // Port 0 takes a free one.
    public MoreGamesServer(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        url = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        byte[] body = null;
        context.Response.KeepAlive = false;
        if (context.Request.HttpMethod == "POST")
        {
            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
            lock (posted) posted.Add(form);
            body = Encoding.UTF8.GetBytes(form);
        }
        else
        {
            string file = Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
            if (File.Exists(file) && Path.GetFullPath(file).StartsWith(folder))
                body = file.EndsWith(".png") ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{server}", url));
            else
                context.Response.StatusCode = 404;
        }
        using (context.Response)
            if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
    }

    public void Dispose() => listener.Close();
}
