/*
 * Runs as a command-line helper that takes an action name and an optional JSON argument, works on
 * custom libraries or data folder settings, and writes results to standard output as
 * JSON-serialized ReturnMessage objects. Main chooses the action, deserializes the JSON into
 * MyLibData and dispatches to a static helper. Create, update and remove hand off to MyLib and
 * turn its exceptions into error messages. GetMyLibs merges library entries from the local
 * datasets and, when centralized storage is on in the client settings, from the centralized ones.
 * GetMyLibs and GetSolriTiaDirectoryInfo put a further JSON string inside Message, so callers must
 * parse twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using ElreRia;
using MyLibrary;

namespace SolriTia.NodeDotNetHelpers
{
    static class Program
    {
        /// <summary>
        /// Replaced with freshly loaded datasets on every getMyLibs call; shared by the whole
        /// process because the fields are static.
        /// </summary>
        private static ElreRia.InstalledSuppliersDataset installeddataset = null;
        private static ElreRia.SolriTiaDataset solritiadataset = null;
        /// <summary>
        /// Shape of the JSON input and of each GetMyLibs output entry. CreateMyLib reads path and
        /// name, UpdateMyLib reads path, name and guid, and RemoveMyLib reads only guid.
        /// </summary>
        private class MyLibData
        {
            public string guid { get; set; }
            public string name { get; set; }
            public string path { get; set; }
            /// <summary>
            /// Filled only when listing libraries: false for entries from the local datasets, true
            /// for entries from the centralized ones. Input actions ignore it.
            /// </summary>
            public bool isCentralized { get; set; }
        }
        [STAThread]
        static void Main()
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string commandLine = System.Environment.CommandLine;
            // Fewer than two entries means no action was given, because entry zero is the
            // executable itself.
            var args = System.Environment.GetCommandLineArgs();
            if (args.Length < 2)
            {
                Console.WriteLine(serializer.Serialize(
                    new ReturnMessage
                    {
                        Status = ReturnMessage.ResponseStatus.Error,
                        Message = "Usage: SolriTia.NodeDotNetHelpers.exe Action [jsonData]"
                    }));
                return;
            }
            var action = args[1].Trim();
            var jsonData = "";
            // The JSON is cut from the raw command line rather than taken from args, because
            // argument splitting would break JSON that holds spaces or quotes into pieces. For
            // example, in tool.exe CreateMyLib {"name":"A"} the text after " CreateMyLib " is
            // {"name":"A"}.
            if (args.Length > 2)
            {
                var token = " " + action + " ";

                int idx = commandLine.IndexOf(token) + token.Length;
                jsonData = commandLine.Substring(idx);
                // Removes surrounding whitespace first, then every leading and trailing double
                // quote, so JSON wrapped in quotes on the command line is unwrapped.
                jsonData = jsonData.Trim().Trim(new[] { '"' });
            }
            
            try
            {
                // Deserialization runs for every action inside the try, even actions that use no
                // data, so malformed JSON makes any action print an Error message from the catch
                // below.
                var mylibdata = (MyLibData)serializer.Deserialize(jsonData, typeof(MyLibData));
                // An action name that matches no case prints nothing at all.
                switch (action)
                {
                    case "CheckXmlFiles":
                        // Prints nothing on success; only an exception produces output, through
                        // the catch.
                        CheckXmlFiles();
                        break;
                        
                    case "CreateMyLib":

                        var aresult = createMyLib(mylibdata.path, mylibdata.name);
                        Console.WriteLine(serializer.Serialize(aresult));

                        break;
                    
                    case "UpdateMyLib":
                        var res = updateMyLib(mylibdata.path, mylibdata.name, mylibdata.guid);

                        Console.WriteLine(serializer.Serialize(res));

                        break;
                    
                    case "RemoveMyLib":

                        var rresult = removeMyLib(mylibdata.guid);
                        Console.WriteLine(serializer.Serialize(rresult));

                        break;
                    
                    
                    case "GetMyLibs":
                        
                        var result = getMyLibs();
                        // Only an empty string counts as failure here; otherwise the JSON array
                        // text from getMyLibs is sent as the Message of an OK response.
                        if (result == "")
                        {
                            Console.WriteLine(serializer.Serialize(
                                new ReturnMessage
                                {
                                    Status = ReturnMessage.ResponseStatus.Error,
                                    Message = result
                                }));
                            break;
                        }

                        Console.WriteLine(serializer.Serialize(
                            new ReturnMessage
                            {
                                Status = ReturnMessage.ResponseStatus.OK,
                                Message = result
                            })
                        );


                        break;
                        
                    case "GetSolriTiaDirectoryInfo":
                        string serverSettingDataPath = ElreRia.Helpers.GetPublicSolritiaDataFolderPath();
                        string localSettingsPath = ElreRia.Helpers.GetLocalPublicDataFolderPath("SolriTia", "SolriTia");
                        Dictionary<String, String> res_obj = new Dictionary<string, string>();
                        res_obj["solritiadatapath"] = serverSettingDataPath;
                        // Every value is a string, so the flag is written as the text "true" or
                        // "false" rather than as a JSON boolean.
                        res_obj["isusecentralizeddatastorage"] = isUseCentralizedStorage() ? "true" : "false";
                        res_obj["localsolritiadatapath"] = localSettingsPath;
                        
                        // The dictionary is serialized on its own and then embedded as the Message
                        // string, so the caller has to decode Message a second time to read the
                        // three paths.
                        string output = serializer.Serialize(res_obj);
                        Console.WriteLine(serializer.Serialize(new ReturnMessage
                        {
                            Status = ReturnMessage.ResponseStatus.OK,
                            Message = output
                        }));
                        break;
                }
            }
            catch (Exception oEx)
            {
                // Reports only the exception message here, while the helper methods below return
                // the full e.ToString() text with the stack trace.
                Console.WriteLine(serializer.Serialize(
                    new ReturnMessage
                    {
                        Status = ReturnMessage.ResponseStatus.Error,
                        Message = oEx.Message
                    }));
            }
        }

        /// <summary>
        /// The datasets are locals and are dropped when the method ends, so the only effect is
        /// whatever SafeReadXml does while reading each of the three files in MakeCopy mode.
        /// </summary>
        private static void CheckXmlFiles()
        {
            // Пути к файлам
            string installedSuppliersPath = ElreRia.Helpers.GetInstalledSuppliersDatasetPath();
            string customInstalledSuppliersPath = ElreRia.Helpers.GetCustomInstalledSuppliersDatasetPath();
            string customSolriTiaPath = ElreRia.Helpers.GetCustomSolriTiaDatasetPath();

            // Наборы данных
            var installedSuppliersDataset = new ElreRia.InstalledSuppliersDataset();
            var solriTiaDataset = new ElreRia.SolriTiaDataset();

            // Попытка прочитать файлы
            ReadXmlExtension.SafeReadXml(installedSuppliersDataset, installedSuppliersPath, ReadXmlExtension.Mode.MakeCopy);
            // This file is read into a throwaway dataset whose contents are never looked at.
            ReadXmlExtension.SafeReadXml(new ElreRia.InstalledSuppliersDataset(), customInstalledSuppliersPath, ReadXmlExtension.Mode.MakeCopy);
            ReadXmlExtension.SafeReadXml(solriTiaDataset, customSolriTiaPath, ReadXmlExtension.Mode.MakeCopy);
        }
        
        /// <summary>
        /// Returns true only if the client settings file exists, its first Singles row has
        /// UseCentralizedDataPath set and true, and that row also has a CentralizedDataPath value.
        /// A missing file or an empty table gives false.
        /// </summary>
        static bool isUseCentralizedStorage()
        {
            var settingsPath = ElreRia.Helpers.GetClientSettingsDatasetPath();
            ClientSettings dataset = new ClientSettings();
            if (File.Exists(settingsPath))
            {
                ReadXmlExtension.SafeReadXml(dataset, settingsPath, ReadXmlExtension.Mode.FromFile);
                if (dataset.Singles.Count > 0)
                {
                    var row = dataset.Singles.First();
                    // The Is...Null checks come before the property read, because reading a null
                    // typed-dataset column throws.
                    if (!row.IsUseCentralizedDataPathNull() && row.UseCentralizedDataPath && !row.IsCentralizedDataPathNull())
                    {
                        return true;
                    }
                }
            }

            return false;

        }
        
        /// <summary>
        /// Returns the list as a JSON array with keys guid, name, path and isCentralized. For
        /// example, two local rows of which one has a matching supplier, plus centralized storage
        /// with one unmatched row that UpdateLibrary accepts, give two entries; the second uses the
        /// supplier GUID as its name.
        /// </summary>
        static string getMyLibs()
        {
            // Пути к файлам
            string customInstalledSuppliersPath = ElreRia.Helpers.GetCustomInstalledSuppliersDatasetPath();
            string customSolriTiaPath = ElreRia.Helpers.GetCustomSolriTiaDatasetPath();

            // Наборы данных
            installeddataset = new ElreRia.InstalledSuppliersDataset();
            solritiadataset = new ElreRia.SolriTiaDataset();

            // Попытка прочитать файлы
            ReadXmlExtension.SafeReadXml(installeddataset, customInstalledSuppliersPath, ReadXmlExtension.Mode.MakeCopy);
            ReadXmlExtension.SafeReadXml(solritiadataset, customSolriTiaPath, ReadXmlExtension.Mode.MakeCopy);
            
            List<MyLibData> mylibs = new List<MyLibData>();

            foreach (ElreRia.InstalledSuppliersDataset.InstalledSuppliersRow installedrow in installeddataset.InstalledSuppliers)
            {
                // Joins an installed row to its supplier by SupplierGUID; a local row with no
                // matching supplier is left out of the result.
                var supplierrow = solritiadataset.Suppliers.FindByGUID(installedrow.SupplierGUID);
                if (supplierrow != null)
                {
                    var lib = new MyLibData
                    {
                        guid = installedrow.GUID,
                        name = supplierrow.Name,
                        path = installedrow.CustomLibraryPath,
                        isCentralized = false,
                    };

                    mylibs.Add(lib);
                }
                else
                {
                    MyLib mylib = new MyLib();
                }
                
            }
            
            var settingsPath = ElreRia.Helpers.GetClientSettingsDatasetPath();
            ClientSettings dataset = new ClientSettings();
            if (File.Exists(settingsPath))
            {
                ReadXmlExtension.SafeReadXml(dataset, settingsPath, ReadXmlExtension.Mode.FromFile);
                // Unlike isUseCentralizedStorage, this check does not require CentralizedDataPath
                // to be set; the flag alone decides whether centralized libraries are listed.
                if (dataset.Singles.Count > 0 && !dataset.Singles[0].IsUseCentralizedDataPathNull() && dataset.Singles[0].UseCentralizedDataPath)
                {
                    // Пути к файлам
                    customInstalledSuppliersPath = ElreRia.Helpers.GetCustomInstalledSuppliersDatasetPath(false);
                    customSolriTiaPath = ElreRia.Helpers.GetCustomSolriTiaDatasetPath(false);

                    // Наборы данных
                    ElreRia.InstalledSuppliersDataset centralizedInstallDataset = new ElreRia.InstalledSuppliersDataset();
                    ElreRia.SolriTiaDataset MyCentralizedSolriTiaDataset = new ElreRia.SolriTiaDataset();

                    // Попытка прочитать файлы
                    ReadXmlExtension.SafeReadXml(centralizedInstallDataset, customInstalledSuppliersPath, ReadXmlExtension.Mode.MakeCopy);
                    ReadXmlExtension.SafeReadXml(MyCentralizedSolriTiaDataset, customSolriTiaPath, ReadXmlExtension.Mode.MakeCopy);
                    foreach (ElreRia.InstalledSuppliersDataset.InstalledSuppliersRow installedrow in centralizedInstallDataset.InstalledSuppliers)
                    {
                        var supplierrow = MyCentralizedSolriTiaDataset.Suppliers.FindByGUID(installedrow.SupplierGUID);
                        if (supplierrow != null)
                        {
                            var lib = new MyLibData
                            {
                                guid = installedrow.GUID,
                                name = supplierrow.Name,
                                path = installedrow.CustomLibraryPath,
                                isCentralized = true,
                            };

                            mylibs.Add(lib);
                        }
                        else
                        {
                            MyLib mylib = new MyLib();
                            try
                            {
                                // For a centralized row with no matching supplier, UpdateLibrary
                                // is called with the supplier GUID as both the name and the guid
                                // argument. The row is listed under its GUID only if that call
                                // does not throw.
                                mylib.UpdateLibrary(installedrow.SupplierGUID, installedrow.CustomLibraryPath, installedrow.SupplierGUID);
                                var lib = new MyLibData
                                {
                                    guid = installedrow.GUID,
                                    name = installedrow.SupplierGUID,
                                    path = installedrow.CustomLibraryPath,
                                    isCentralized = true,
                                };

                                mylibs.Add(lib);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(mylibs);
        }

        static ReturnMessage updateMyLib(string path, string name, string guid)
        {
            MyLib mylib = new MyLib();
            try
            {
                // MyLib.UpdateLibrary takes name, path and guid in that order, which is not the
                // parameter order of this method.
                return mylib.UpdateLibrary(name, path, guid);
            }
            catch (Exception e)
            {
                return new ReturnMessage
                {
                    Status = ReturnMessage.ResponseStatus.Error,
                    Message = e.ToString()
                };
            }
        }
        
        static ReturnMessage createMyLib(string path, string name)
        {
            MyLib mylib = new MyLib();

            try
            {
                // The library is always added with the same fixed values for the last three
                // arguments; only path and name come from the input.
                return mylib.AddMyLib(path, name, false, "", false);
            }
            catch (Exception e)
            {
                return new ReturnMessage
                {
                    Status = ReturnMessage.ResponseStatus.Error,
                    Message = e.ToString()
                };
            }
        }
        
        static ReturnMessage removeMyLib(string mylibguid)
        {
            MyLib mylib = new MyLib();
            try
            {
                // Removal is keyed by the library GUID alone; any exception is returned as an
                // Error message instead of reaching Main's catch.
                return mylib.RemoveMyLib(mylibguid);
            }
            catch (Exception e)
            {
                return new ReturnMessage
                {
                    Status = ReturnMessage.ResponseStatus.Error,
                    Message = e.ToString()
                };
            }
        }
        
    }


}
