// Replacement of the drawing-sharing server: on loopback, GET /drawings/{id} answers the JSON file
// of that id from the folder given at start, 404 when there is none.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class SharingServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _folder;
    public readonly string address;

    public SharingServer(string folder)
    {
        _folder = folder;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        address = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add(address + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath;
            string file = Path.Combine(_folder, Path.GetFileName(path) + ".json");
            if (path.StartsWith("/drawings/") && File.Exists(file)) await context.Response.OutputStream.WriteAsync(File.ReadAllBytes(file));
            else context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
