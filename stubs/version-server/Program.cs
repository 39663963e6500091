// Stand-in for the release server that the launcher asks for versions and downloads.
// Usage: version-server <releases folder> <port>. Serves, on 127.0.0.1 only, the highest
// launcher-<version>.zip and dashboard-<version>.zip of the folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        string folder = args[0], prefix = $"http://127.0.0.1:{args[1]}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine($"Version server on {prefix} serving {folder}");

        while (true)
        {
            var context = listener.GetContext();
            var path = context.Request.Url.AbsolutePath.TrimStart('/');
            var file = Path.Combine(folder, Path.GetFileName(path));
            byte[] body = null;

            if (path == "game/launcher/version")
                body = Encoding.UTF8.GetBytes(
                    $"{{\"launcher\":{Component(folder, prefix, "launcher")},\"dashboard\":{Component(folder, prefix, "dashboard")}}}");
            else if (path.EndsWith(".zip") && File.Exists(file))
                body = File.ReadAllBytes(file);
            else
                context.Response.StatusCode = 404;

            Console.WriteLine($"GET /{path} {context.Response.StatusCode}");
            if (body != null)
            {
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }

    static string Component(string folder, string prefix, string name)
    {
        var version = Directory.GetFiles(folder, name + "-*.zip")
            .Select(f => Path.GetFileNameWithoutExtension(f).Substring(name.Length + 1))
            .OrderByDescending(v => Version.Parse(v))
            .FirstOrDefault();
        var url = version == null ? "" : $"{prefix}{name}-{version}.zip";
        return $"{{\"version\":\"{version}\",\"downloadUrl\":\"{url}\"}}";
    }
}
