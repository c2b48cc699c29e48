using VeldeVo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;


namespace ElreRia
{
    public class UserConfiguration
    {
        public class _serializeItem
        {
            public string ItemGuid;

            [XmlArrayItem("Property")]
            public List<_serializeProperty> ItemProperties;
        }
        public class _serializeProperty
        {
            public string Name;
            public string Value;
        }

        [XmlIgnore]
        public PropertyValues UserEditedPropertyValues { get; set; } = new PropertyValues();

        [XmlArray("UserEditedPropertyValues"), XmlArrayItem("Item")]
        public List<_serializeItem> _serializeUserEditedPropertyValues;



        public UserConfiguration(string name)
        {
            GUID = Helpers.CreateGUID();
            Name = name;
        }

        public UserConfiguration()
        {
            GUID = "";
            Name = "";
        }



        public string GUID { get; set; }
        public string Name { get; set; }
        public string SupplierName { get; set; }

        public static UserConfiguration Deserialize(StreamReader sr)
        {
            var ser = new XmlSerializer(typeof(UserConfiguration));
            var x = (UserConfiguration)ser.Deserialize(sr);

            x.UserEditedPropertyValues.Clear();
            foreach (var _i in x._serializeUserEditedPropertyValues)
            {
                var dic = new Dictionary<string, string>();
                foreach (var _p in _i.ItemProperties)
                {
                    dic[_p.Name] = _p.Value;
                }
                x.UserEditedPropertyValues[_i.ItemGuid] = dic;
            }

            x._serializeUserEditedPropertyValues.Clear();

            return x;
        }

        public static void Serialize(StreamWriter sw, UserConfiguration conf)
        {
            conf._serializeUserEditedPropertyValues = new List<_serializeItem>();
            foreach (var kv in conf.UserEditedPropertyValues)
            {
                var list = new List<_serializeProperty>();
                foreach (var _kv in kv.Value)
                {
                    list.Add(new _serializeProperty() { Name = _kv.Key, Value = _kv.Value });
                }

                conf._serializeUserEditedPropertyValues.Add(new _serializeItem() { ItemGuid = kv.Key, ItemProperties = list });
            }

            var ser = new XmlSerializer(typeof(UserConfiguration));
            ser.Serialize(sw, conf);

            conf._serializeUserEditedPropertyValues.Clear();
        }

    }

    public class UserConfigurationTreeNode
    {
        public string GUID;
        public string Name;
        public UserConfiguration Configuration;
        public List<UserConfigurationTreeNode> Children;


        public string FileName
        {
            get
            {
                return (Children != null) ? Name : (Name + ".xml");
            }
        }
    }

    public class UserConfigurationManager
    {
        static string Folder2Guid(string folderPath)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(folderPath.Replace("/", @"\"))).Replace("=", "_");
        }

        static string  Guid2Folder(string folderGuid)
        {
            var ans = Encoding.UTF8.GetString(Convert.FromBase64String(folderGuid.Replace("_", "=")));

            // abort if base folder path mismatch
            if (!ans.ToLower().StartsWith(RootFolder().Replace("/", @"\").ToLower()))
                return null;

            return ans;
        }


        public static UserConfigurationTreeNode LoadTree(string supplierName = null)
        {
            var rootFolder = RootFolder(supplierName);

            var root = new UserConfigurationTreeNode() { GUID = Folder2Guid(rootFolder), Name = (supplierName != null) ? supplierName : "Configurations", Children = new List<UserConfigurationTreeNode>() };

            ReadFromDir(rootFolder, root);

            return root;
        }

        public static string CreateFolder(string folderName, string parentFolderGuid)
        {
            var parentFolderPath = Guid2Folder(parentFolderGuid);
            var newFolderPath = Path.Combine(parentFolderPath, folderName);
            try
            {
                Directory.CreateDirectory(newFolderPath);
                return Folder2Guid(newFolderPath);
            }
            catch (Exception)
            {
            }
            return null;
        }


        public static bool Delete(string guid)
        {
            var directoryPath = Guid2Folder(guid);
            if (directoryPath != null)
            {
                try
                {
                    Directory.Delete(directoryPath, true);
                    return true;
                }
                catch (Exception)
                {
                }
                return false;
            }


            // now try to delete as file
            {
                var node = UserConfigurationManager.LoadTree();
                return DeleteConfiguration(node, guid, RootFolder());
            }
        }

        public static string Rename(string newName, string guid)
        {
            var directoryPath = Guid2Folder(guid);
            if (directoryPath != null)
            {

                try
                {
                    var destinationDir = Path.Combine(Directory.GetParent(directoryPath).FullName, newName);
                    if (!File.Exists(destinationDir))
                    {
                        Directory.Move(directoryPath, destinationDir);
                        return Folder2Guid(destinationDir);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                var node1 = UserConfigurationManager.LoadTree();
                if (RenameConfiguration(node1, newName, guid, RootFolder()))
                    return guid;
            }


            return null;
        }


        public static bool Move(string confGuid, string folderGuid)
        {
            var folderPath = Guid2Folder(folderGuid);
            if (folderPath == null)
                return false;
            

            var node = UserConfigurationManager.LoadTree();
            if (Move(node, confGuid, folderPath, RootFolder()))
                return true;

            return false;


        }


        private static bool Move(UserConfigurationTreeNode node, string confGuid, string moveToFolderPath, string nodePath)
        {
            if (node.GUID == confGuid)
            {
                try
                {
                    string fileName = Path.GetFileName(nodePath);
                    var destination = Path.Combine(moveToFolderPath, fileName);
                    if (!File.Exists(destination))
                    {
                        File.Move(nodePath, destination);
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // cont..
            if (node.Children != null)
            {
                foreach (var c1 in node.Children)
                {
                    var c1Path = Path.Combine(nodePath, c1.FileName);
                        if (Move(c1, confGuid, moveToFolderPath, c1Path))
                        {
                            return true;
                        }
                }
            }

            return false;
        }



        public static UserConfiguration LoadConfiguration(string guid)
        {
            var node = UserConfigurationManager.LoadTree();
            return LoadConfiguration(node, guid);
        }

        public static UserConfiguration LoadConfiguration(UserConfigurationTreeNode node, string guid)
        {
            if (node.GUID == guid)
            {
                // This is the node we were looking for!! Return the configuration
                return node.Configuration;
            }

            // look in sub-folders 
            if (node.Children != null)
            {
                foreach (var n in node.Children)
                {
                    var conf = LoadConfiguration(n, guid); // recursive, may have null return
                    if (conf != null)
                        return conf;
                }
            }

            return null;
        }


        static bool DeleteConfiguration(UserConfigurationTreeNode node, string guid, string path)
        {
            if (node.GUID == guid)
            {
                try
                {
                    // delete configuration
                    File.Delete(path);
                    return true;
                }
                catch (Exception)
                {

                }
            }
            else
            {
                if (node.Children != null)
                {
                    foreach (var c in node.Children)
                    {
                        string c1FileName = c.FileName;
                        string c1Path = Path.Combine(path, c1FileName);

                        if (DeleteConfiguration(c, guid, c1Path))
                            return true;
                    }
                }
            }
            return false;
        }

        static bool RenameConfiguration(UserConfigurationTreeNode node, string newName, string guid, string path)
        {
            if (node.GUID == guid)
            {
                // rename configuration
                try
                {
                    var destination = Path.Combine(Directory.GetParent(path).FullName, newName + ".xml");

                    if (!File.Exists(destination))
                    {
                        // not save path but save deserialized and fiddled with file.

                        UserConfiguration conf = null;
                        using (var sr = new StreamReader(path))
                        {
                            conf = UserConfiguration.Deserialize(sr);
                            sr.Close();
                            sr.Dispose();
                        }

                        if (conf != null)
                        {
                            conf.Name = newName;

                            using (var sw = new StreamWriter(destination))
                            {
                                UserConfiguration.Serialize(sw, conf);
                                sw.Flush();
                                sw.Close();
                                sw.Dispose();
                            }

                            try
                            {
                                File.Delete(path);
                                return true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            if (node.Children != null)
            {
                foreach (var c in node.Children)
                {
                    string c1FileName = c.FileName;
                    string c1Path = Path.Combine(path, c1FileName);
                    if (RenameConfiguration(c, newName, guid, c1Path))
                        return true;
                }
            }
            return false;
        }

        public static bool Save(UserConfiguration conf, string folderGuid)
        {
            var folderPath = Guid2Folder(folderGuid);
            if (folderPath == null)
                return false;

            try
            {
                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);

                // write configuration
                using (var sw = new StreamWriter(Path.Combine(folderPath, conf.Name + ".xml")))
                {
                    UserConfiguration.Serialize(sw, conf);
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                }

                return true;
                
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return false;
        }


        static void ReadFromDir(string folderPath, UserConfigurationTreeNode node)
        {
            if (!Directory.Exists(folderPath))
                return;

            foreach (var dir in Directory.GetDirectories(folderPath))
            {
                var guidInner = Folder2Guid(dir);
                var node1 = new UserConfigurationTreeNode()
                {
                    Name = Path.GetFileName(dir),
                    GUID = guidInner,
                    Children = new List<UserConfigurationTreeNode>()
                };

                node.Children.Add(node1);

                ReadFromDir(dir, node1);
            }

            foreach (var file in Directory.GetFiles(folderPath, "*.xml", SearchOption.TopDirectoryOnly))
            {
                UserConfiguration conf;
                using (var sr = new StreamReader(file))
                {
                    conf = UserConfiguration.Deserialize(sr);
                    sr.Close();
                    sr.Dispose();
                }

                if (String.IsNullOrEmpty(conf.GUID))
                    continue;
                                
                var node1 = new UserConfigurationTreeNode()
                {
                    Name = conf.Name,
                    GUID = conf.GUID,
                    Configuration = conf,
                };

                node.Children.Add(node1);
                
            }
        }

        public static int GetConfigurationsCount(string supplierName = null)
        {
            int count = 0;
            var rootFolder = RootFolder(supplierName);
            if (Directory.Exists(rootFolder))
            {
                count = Directory.GetFiles(rootFolder, "*.xml", SearchOption.AllDirectories).Count();
            }
            return count;
        }

        static string RootFolder(string supplierName = null)
        {
            var path = Helpers.GetUserConfigurationsPath();
            if (supplierName != null)
                path = FileHelpers.PathCombine(path, supplierName);

            return path;
        }

    }



}
