/*
 * Uploads locally written usage logs to a web service. Main passes the first argument to wrapper,
 * which picks the general or "materials" log family and blocks on UpploadLogs. Each matching file
 * in the log folder is parsed line by line into LogData records. The records are wrapped with the
 * version string and current user email, serialized to JSON and posted by UploadLogsAsync.
 * hasFinished is set once the file loop completes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using System.Text;

using Newtonsoft.Json;
using SolriTia.LogRequestModels;
using SolriTia.UserManager;
using ElreRia;
using VeldeVo;

namespace SolriTia.Statistics
{
    class Program
    {
        static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public static bool hasFinished = false;

		static void Main(string[] args)
        {
			if(args.Length > 0)
				wrapper(args[0]);
			else wrapper(null);
		}

		private static void wrapper(string logtype)
		{
			// Only the exact text "materials" selects material logs; a missing or any other
			// argument means general logs.
			bool materials = logtype == "materials";

            try
            {
				// Any exception that escapes, such as from listing the folder, is swallowed here
				// and leaves hasFinished false.
				UpploadLogs(materials).Wait();
			}
            catch (Exception) {}
        }

        public static async Task UpploadLogs(bool materials)
        {
			LogData[] logs = new LogData[0];
			var files = Directory.GetFiles(Helpers.GetLogFolder(), Helpers.GetLogFileNameBase(materials) +"*");
			foreach (string logFile in files)
			{               
				if (File.Exists(logFile))
                {                    
                    try
                    {
						var lines = File.ReadAllLines(logFile);
						if (lines.Length == 0)
							continue;

						// A line "a;b;c;d;Name" becomes one record with Extra null; fewer than
						// five fields, or a name not in LogTypes, throws and reaches the catch
						// below. Each file becomes its own upload.
						logs = lines.Select(x => x.Split(';')).Select(x => new LogData()
						{
							GUID = x[0],
							Extension = x[1],
							StructType = x[2],
							CadPlatform = x[3],
							Type = (LogData.LogTypes)Enum.Parse(typeof(LogData.LogTypes), x[4]),
							Extra = x.Length > 5 ? x[5] : null,

						}).ToArray(); ;

                        // GetCurrentUser gives its own anonymous default when no user is signed in.
                        var email = "anonymous@auth.example";
                        UserManagerHelpers.GetCurrentUser(out email);

						string versionString = SolriTiaVersion.GetVersionString();													

						var container = new LogContainer()
                        {
                            Logs = logs,
                            Version = versionString,
                            Email = email
                        };

                        var baseURL = Helpers.GetWebAddress(Helpers.WebMethods.LOGS);

						var json = JsonConvert.SerializeObject(container);
                        // The file is deleted only after a confirmed upload; otherwise it stays
                        // for the next run.
                        if(await UploadLogsAsync((materials) ? baseURL + "/api/logs_material_v2" : baseURL + "/api/Logs", json))
                            File.Delete(logFile);                        
                    }
                    catch (Exception){
                        // Any read or parse failure deletes the file, so it is not retried.
                        File.Delete(logFile);
                    }
                    
                }
            }
			hasFinished = true;
        }

        private static async Task<bool> UploadLogsAsync(string url, string payload)
        {            
            HttpClient httpClient = new HttpClient();
            try
            {                
				var resp = await httpClient.PostAsync(url,
                    new StringContent(payload, Encoding.UTF8, "application/json"));
                // Non-success statuses throw here, so false comes only from the catch.
                resp.EnsureSuccessStatusCode();
                return resp.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _log.Error("Could not send logs to the server", ex);
                return false;
            }
        }
    }
}
