// Working replacement of the product's own web service (README, "Stand-ins under `stubs/`"), written from
// the client's calls (025 Helpers.GetWebAddress, 010 FileDownloader, 012 Statistics). It listens
// on 127.0.0.1 and serves one folder:
//   GET  /Addresses.xml, /Addressestest.xml   <addresses> with every address pointing at this server
//   POST /api/Logs, /api/logs_material_v2     a LogContainer (006) as JSON; each accepted container
//                                             is appended as one JSON line to received/<name>.jsonl
//   GET  /api/v1/suppliers/{s}/items/{i}      the item as JSON {GUID, Name}, from the supplier's
//                                             Suppliers/{s}/SupplierData.xml under the folder
//   GET  /GetDatabase?supplierguid=           Suppliers/{s}[/workingfolder]/SupplierData.xml, each file's
//                                             MD5Hash computed from the file under .../Files/<folders>/
//                                             (SolriTia: SolriTiaData.xml; /downloads/prodlib/prodlibdatahash.txt is its MD5)
//   GET  /DownloadSupplier, /GetFile, /SolriTiaWebService?supplierguid=&fileguid=   that file
//   GET  /RegisterUser?email=&supplier=       appended to received/RegisterUser.jsonl (so is each
//                                             GetDatabase&storeversion=true, to received/storeversion.jsonl)
//   GET  /standalone_file_updater_version/getwebuifolderinfo.php?version=, …_materials_updater_version/
//        getmaterialsinfo.php?version=        {masterHash, files[{path, hash}]} of the files under
//                                             <updater>/<version>/ (path "<version>\…", SHA-256);
//        …/getfile.php?filepath=              the file
//   GET  /standalone_classifications_updater/getclassificationhash.php, getclassifications.php
//                                             {path, hash} and the file ClassificationData.xml there
//   GET  any other path                       the file at that path under the folder (query ignored);
//                                             LatestSoftwareVersion is /software: solritia/versioninfo.xml,
//                                             deployments.xml and deployments/<build>/… are plain files
// Start: mono bin/SolriTia.WebService.exe <port> <folder>; it runs until its process is ended.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SolriTia.LogRequestModels;

namespace SolriTia.WebService
{
    /// <summary>
    /// Main reads the port and the folder, sets _root and _baseUrl (every handler reads both), and
    /// then handles requests one at a time in an endless loop. Handle builds the key "METHOD /path"
    /// and tries an exact Routes entry first. If none matches, it tries each key as a pattern.
    /// Otherwise a GET is served as a file under _root, and any other request gets a 404. An
    /// exception in a handler becomes a 500 carrying its message, and each response is then logged
    /// to the console and closed.
    /// </summary>
    class Program
    {
        static string _root;
        static string _baseUrl;

        // Helpers.WebMethods name -> path on this server; Addresses.xml hands out _baseUrl + path.
        static readonly Dictionary<string, string> Addresses = new Dictionary<string, string>
        {
            { "LOGS", "" }, // 012 appends /api/Logs or /api/logs_material_v2
            { "GetDatabase", "/GetDatabase" },
            { "DownloadSupplier", "/DownloadSupplier" },
            { "GetFile", "/GetFile" },
            { "SolriTiaWebService", "/SolriTiaWebService" }, // 011 InstallSupplierDatabase: the EULA file
            { "RegisterUser", "/RegisterUser" },
            { "LatestSoftwareVersion", "/software" },
        };

        // "METHOD /path" -> handler; paths match case-insensitively, "{}" stands for one path segment.
        // A GET that matches none is a file.
        static readonly Dictionary<string, Action<HttpListenerContext>> Routes =
            new Dictionary<string, Action<HttpListenerContext>>(StringComparer.OrdinalIgnoreCase)
        {
            { "GET /Addresses.xml", ServeAddresses },
            { "GET /Addressestest.xml", ServeAddresses },
            { "POST /api/Logs", c => ReceiveLogs(c, "Logs") },
            { "POST /api/logs_material_v2", c => ReceiveLogs(c, "logs_material_v2") },
            { "GET /api/v1/suppliers/{}/items/{}", ServeItem }, // 020 WebLibForm reads the item's Name
            { "GET /GetDatabase", ServeSupplierDatabase },
            { "GET /DownloadSupplier", ServeSupplierFile },
            { "GET /GetFile", ServeSupplierFile },
            { "GET /SolriTiaWebService", ServeSupplierFile },
            { "GET /RegisterUser", c => { Record("RegisterUser", new { email = c.Request.QueryString["email"], supplier = c.Request.QueryString["supplier"] }); Reply(c, 200, "Registered"); } },
            { "GET /standalone_file_updater_version/getwebuifolderinfo.php", c => ServeFolderInfo(c, "standalone_file_updater_version") },
            { "GET /standalone_file_updater_version/getfile.php", c => ServeUpdaterFile(c, "standalone_file_updater_version") },
            { "GET /standalone_materials_updater_version/getmaterialsinfo.php", c => ServeFolderInfo(c, "standalone_materials_updater_version") },
            { "GET /standalone_materials_updater_version/getfile.php", c => ServeUpdaterFile(c, "standalone_materials_updater_version") },
            { "GET /standalone_classifications_updater/getclassificationhash.php", c => SendJson(c, new { path = "ClassificationData.xml", hash = Sha256(Path.Combine(_root, "standalone_classifications_updater", "ClassificationData.xml")) }) },
            { "GET /standalone_classifications_updater/getclassifications.php", c => SendFile(c, Path.Combine(_root, "standalone_classifications_updater", "ClassificationData.xml")) },
            // 014 UpdateChecker: the MD5 of SolriTiaData.xml as /GetDatabase?supplierguid=SolriTia serves it (it has no Files rows).
            { "GET /downloads/prodlib/prodlibdatahash.txt", c => Reply(c, 200, string.Concat(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(XDocument.Load(Path.Combine(_root, "SolriTiaData.xml")).ToString())).Select(b => b.ToString("x2")))) },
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
                var route = FindRoute(request.HttpMethod + " " + request.Url.AbsolutePath);
                if (route != null) route(context);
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

        static Action<HttpListenerContext> FindRoute(string key)
        {
            if (Routes.TryGetValue(key, out var route)) return route;
            return Routes.FirstOrDefault(r => Regex.IsMatch(key, "^" + Regex.Escape(r.Key).Replace(@"\{}", "[^/]+") + "$", RegexOptions.IgnoreCase)).Value;
        }

        // The web catalogue's supplier ids carry a "Supplier_" prefix; the library database is filed
        // under the supplier's GUID.
        static void ServeItem(HttpListenerContext context)
        {
            var segments = context.Request.Url.AbsolutePath.Split('/'); // "", api, v1, suppliers, {s}, items, {i}
            string supplier = Uri.UnescapeDataString(segments[4]), item = Uri.UnescapeDataString(segments[6]);
            if (supplier.StartsWith("Supplier_")) supplier = supplier.Substring("Supplier_".Length);
            var path = Path.Combine(_root, "Suppliers", supplier, "SupplierData.xml");
            var row = File.Exists(path) ? XDocument.Load(path).Root.Elements("Items").FirstOrDefault(i => (string)i.Element("GUID") == item) : null;
            if (row == null)
            {
                Reply(context, 404, "No such item");
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { GUID = item, Name = (string)row.Element("Name") }));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        // The supplier's folder as the client lays it out (025 Helpers.GetSupplierDatasetPath).
        static string SupplierFolder(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            var folder = Path.Combine(_root, "Suppliers", Path.GetFileName(query["supplierguid"] ?? ""));
            return query["useworkingfolder"] == "true" ? Path.Combine(folder, "workingfolder") : folder;
        }

        // A Files row's file: Files/<folder names from the root down>/<Filename> (025 Helpers.GetFullFilePathOnDisk).
        static string SupplierFilePath(XDocument dataset, string supplierFolder, XElement file)
        {
            var names = new List<string> { (string)file.Element("Filename") };
            var folder = dataset.Root.Elements("Folders").FirstOrDefault(f => (string)f.Element("GUID") == (string)file.Element("FolderGUID"));
            for (; folder != null; folder = dataset.Root.Elements("Folders").FirstOrDefault(f => (string)f.Element("GUID") == (string)folder.Element("ParentFolderGUID")))
                names.Insert(0, (string)folder.Element("Name"));
            var path = Path.GetFullPath(Path.Combine(supplierFolder, "Files", Path.Combine(names.ToArray())));
            return path.StartsWith(supplierFolder + Path.DirectorySeparatorChar) ? path : null;
        }

        static void ServeSupplierDatabase(HttpListenerContext context)
        {
            var folder = SupplierFolder(context);
            // The main dataset (supplierguid=SolriTia) lies beside Suppliers/, as on the client (025 Helpers.GetDatabaseFile).
            var path = context.Request.QueryString["supplierguid"] == "SolriTia" ? Path.Combine(_root, "SolriTiaData.xml") : Path.Combine(folder, "SupplierData.xml");
            if (!File.Exists(path))
            {
                Reply(context, 404, "No such supplier");
                return;
            }
            var dataset = XDocument.Load(path);
            foreach (var file in dataset.Root.Elements("Files"))
            {
                var filePath = SupplierFilePath(dataset, folder, file);
                if (filePath != null && File.Exists(filePath))
                    file.SetElementValue("MD5Hash", string.Concat(System.Security.Cryptography.MD5.Create().ComputeHash(File.ReadAllBytes(filePath)).Select(b => b.ToString("x2"))));
            }
            var query = context.Request.QueryString;
            if (query["storeversion"] == "true")
                Record("storeversion", new { email = query["email"], supplier = query["supplierguid"], version = query["version"] });
            var bytes = Encoding.UTF8.GetBytes(dataset.ToString());
            Send(context, new MemoryStream(bytes), bytes.Length, "SupplierData.xml");
        }

        static void ServeSupplierFile(HttpListenerContext context)
        {
            var folder = SupplierFolder(context);
            var path = Path.Combine(folder, "SupplierData.xml");
            var dataset = File.Exists(path) ? XDocument.Load(path) : null;
            var file = dataset?.Root.Elements("Files").FirstOrDefault(f => (string)f.Element("GUID") == context.Request.QueryString["fileguid"]);
            SendFile(context, file == null ? null : SupplierFilePath(dataset, folder, file));
        }

        // The files under <updater>/<version>/, each with its path below <updater> ("\"-separated,
        // as getfile.php takes it) and its SHA-256 in lower-case hex; masterHash is the SHA-256 of those hashes.
        static void ServeFolderInfo(HttpListenerContext context, string updater)
        {
            var baseFolder = Path.Combine(_root, updater);
            var folder = Path.Combine(baseFolder, Path.GetFileName(context.Request.QueryString["version"] ?? ""));
            if (!Directory.Exists(folder) || folder == baseFolder)
            {
                Reply(context, 404, "No files for this version");
                return;
            }
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new { path = f.Substring(baseFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '\\'), hash = Sha256(f) }).ToList();
            var masterHash = string.Concat(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(string.Concat(files.Select(f => f.hash)))).Select(b => b.ToString("x2")));
            SendJson(context, new { masterHash, files });
        }

        static void ServeUpdaterFile(HttpListenerContext context, string updater)
        {
            var baseFolder = Path.Combine(_root, updater);
            var path = Path.GetFullPath(Path.Combine(baseFolder, (context.Request.QueryString["filepath"] ?? "").Replace('\\', Path.DirectorySeparatorChar)));
            SendFile(context, path.StartsWith(baseFolder + Path.DirectorySeparatorChar) ? path : null);
        }

        static string Sha256(string path)
        {
            if (!File.Exists(path)) return null;
            return string.Concat(System.Security.Cryptography.SHA256.Create().ComputeHash(File.ReadAllBytes(path)).Select(b => b.ToString("x2")));
        }

        static void SendFile(HttpListenerContext context, string path)
        {
            if (path == null || !File.Exists(path))
            {
                Reply(context, 404, "Not found");
                return;
            }
            using (var file = File.OpenRead(path))
                Send(context, file, file.Length, Path.GetFileName(path));
        }

        static void SendJson(HttpListenerContext context, object value)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static void Record(string name, object entry)
        {
            var folder = Path.Combine(_root, "received");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, name + ".jsonl"), JsonConvert.SerializeObject(entry) + "\n");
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
