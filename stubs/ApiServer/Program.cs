// Stand-in for the game's list server: serves the files under www/ (or the folder named as the argument) over HTTP on
// port 5080, and 404 for anything else.
using System.Net;

string root = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "www");
ListServer.Start("http://*:5080/", root);
Console.WriteLine("Serving " + root + " on port 5080");
Thread.Sleep(Timeout.Infinite);

public static class ListServer
{
    public static HttpListener Start(string prefix, string root)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try { Serve(listener.GetContext(), root); }
                catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(HttpListenerContext context, string root)
    {
        string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
        if (File.Exists(file)) context.Response.OutputStream.Write(File.ReadAllBytes(file));
        else context.Response.StatusCode = 404;
        context.Response.Close();
    }
}
