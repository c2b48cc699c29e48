// Working replacement of the product's own web service (BUILD.md, "Outside code"), written from
// the client's calls (025 Helpers.GetWebAddress, 010 FileDownloader, 012 Statistics). It listens
// on 127.0.0.1 and serves one folder:
//   GET  /Addresses.xml, /Addressestest.xml   <addresses> with every address pointing at this server
//   POST /api/Logs, /api/logs_material_v2     a LogContainer (006) as JSON; each accepted container
//                                             is appended as one JSON line to received/<name>.jsonl
//   GET  any other path                       the file at that path under the folder (query ignored)
// Start: mono bin/SolriTia.WebService.exe <port> <folder>; it runs until its process is ended.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SolriTia.LogRequestModels;

namespace SolriTia.WebService
{
    class Program
    {
        static string _root;
        static string _baseUrl;

        // Helpers.WebMethods name -> path on this server; Addresses.xml hands out _baseUrl + path.
        static readonly Dictionary<string, string> Addresses = new Dictionary<string, string>
        {
            { "LOGS", "" }, // 012 appends /api/Logs or /api/logs_material_v2
        };

        // "METHOD /path" -> handler; paths match case-insensitively. A GET that matches none is a file.
        static readonly Dictionary<string, Action<HttpListenerContext>> Routes =
            new Dictionary<string, Action<HttpListenerContext>>(StringComparer.OrdinalIgnoreCase)
        {
            { "GET /Addresses.xml", ServeAddresses },
            { "GET /Addressestest.xml", ServeAddresses },
            { "POST /api/Logs", c => ReceiveLogs(c, "Logs") },
            { "POST /api/logs_material_v2", c => ReceiveLogs(c, "logs_material_v2") },
        };

        static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("Usage: SolriTia.WebService.exe <port> <folder>");
                return 1;
            }
            _root = Path.GetFullPath(args[1]).TrimEnd(Path.DirectorySeparatorChar);
            _baseUrl = "http://127.0.0.1:" + port;
            Directory.CreateDirectory(_root);

            var listener = new HttpListener();
            listener.Prefixes.Add(_baseUrl + "/");
            listener.Start();
            Console.WriteLine("Listening on " + _baseUrl + "/, serving " + _root);
            while (true)
                Handle(listener.GetContext());
        }

        static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            try
            {
                if (Routes.TryGetValue(request.HttpMethod + " " + request.Url.AbsolutePath, out var route)) route(context);
                else if (request.HttpMethod == "GET") ServeFile(context);
                else Reply(context, 404, "Not found");
            }
            catch (Exception ex)
            {
                try { Reply(context, 500, ex.Message); } catch { }
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + context.Response.StatusCode);
            try { context.Response.Close(); } catch { }
        }

        static void ServeAddresses(HttpListenerContext context)
        {
            var xml = new XElement("addresses", Addresses.Select(a => new XElement(a.Key, _baseUrl + a.Value)));
            var bytes = Encoding.UTF8.GetBytes(xml.ToString());
            Send(context, new MemoryStream(bytes), bytes.Length, Path.GetFileName(context.Request.Url.AbsolutePath));
        }

        static void ServeFile(HttpListenerContext context)
        {
            var path = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
            if (!path.StartsWith(_root + Path.DirectorySeparatorChar) || !File.Exists(path))
            {
                Reply(context, 404, "Not found");
                return;
            }
            using (var file = File.OpenRead(path))
                Send(context, file, file.Length, Path.GetFileName(path));
        }

        // 010 FileDownloader.DownloadFile takes the file name from a quoted Content-Disposition.
        static void Send(HttpListenerContext context, Stream content, long length, string fileName)
        {
            var response = context.Response;
            response.StatusCode = 200;
            response.ContentType = "application/octet-stream";
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\"");
            response.ContentLength64 = length;
            content.CopyTo(response.OutputStream);
        }

        static void ReceiveLogs(HttpListenerContext context, string name)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            LogContainer container;
            try
            {
                container = JsonConvert.DeserializeObject<LogContainer>(body);
            }
            catch (JsonException ex)
            {
                Reply(context, 400, ex.Message);
                return;
            }
            // LogContainer.LogsStrings needs every entry with its GUID and Extension.
            if (container?.Logs == null || container.Logs.Any(l => l == null || l.GUID == null || l.Extension == null))
            {
                Reply(context, 400, "Logs missing, or a log without GUID or Extension");
                return;
            }

            var folder = Path.Combine(_root, "received");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, name + ".jsonl"),
                JsonConvert.SerializeObject(container, new StringEnumConverter()) + "\n");
            Reply(context, 200, container.Logs.Length + " logs saved");
        }

        static void Reply(HttpListenerContext context, int status, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
