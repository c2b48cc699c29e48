// Plain stand-in for Tekla Structures' catalogs, written from this project's calls (021). The catalogs are
// the host's (TeklaStructuresHost): an import is recorded in TeklaStructuresHost.Imports, and importing a
// folder of profile files (.lis) adds the profiles they name (PROFILE_NAME = "…", the form 021 itself
// reads and writes) to the profile catalog. A custom component file (.uel) is recorded only: its contents
// are not read, so the component catalog holds what the host put in it.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Catalogs
{
    public class CatalogHandler
    {
        public bool GetConnectionStatus()
        {
            return TeklaStructuresHost.Running;
        }

        public bool ImportCustomComponentItems(string filename)
        {
            if (!TeklaStructuresHost.Running || !File.Exists(filename))
                return false;
            TeklaStructuresHost.Imports.Add(filename);
            return true;
        }

        public void ImportLibraryProfileItems(string folder)
        {
            if (!TeklaStructuresHost.Running || !Directory.Exists(folder))
                return;
            TeklaStructuresHost.Imports.Add(folder);
            foreach (string file in Directory.GetFiles(folder, "*.lis"))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    if (!text.StartsWith("PROFILE_NAME = \""))
                        continue;
                    string name = text.Substring("PROFILE_NAME = \"".Length).Split('"')[0];
                    if (!TeklaStructuresHost.ProfileItems.OfType<LibraryProfileItem>().Any(p => p.ProfileName == name))
                        TeklaStructuresHost.ProfileItems.Add(new LibraryProfileItem { ProfileName = name });
                }
            }
        }

        public ComponentItemEnumerator GetComponentItems()
        {
            return new ComponentItemEnumerator(TeklaStructuresHost.ComponentItems);
        }

        public ProfileItemEnumerator GetLibraryProfileItems()
        {
            return new ProfileItemEnumerator(TeklaStructuresHost.ProfileItems);
        }
    }

    public class ComponentItem
    {
        public string Name { get; set; }
        public string UIName { get; set; }
        public int Number { get; set; }
    }

    public class ComponentItemEnumerator
    {
        readonly List<ComponentItem> _items;
        int _index = -1;

        public ComponentItemEnumerator(List<ComponentItem> items)
        {
            _items = new List<ComponentItem>(items);
        }

        public int GetSize()
        {
            return _items.Count;
        }

        public bool MoveNext()
        {
            return ++_index < _items.Count;
        }

        public ComponentItem Current
        {
            get { return _items[_index]; }
        }
    }

    public class ProfileItem
    {
    }

    public class LibraryProfileItem : ProfileItem
    {
        public string ProfileName { get; set; }
    }

    public class ProfileItemEnumerator
    {
        readonly List<ProfileItem> _items;
        int _index = -1;

        public ProfileItemEnumerator(List<ProfileItem> items)
        {
            _items = new List<ProfileItem>(items);
        }

        public bool MoveNext()
        {
            return ++_index < _items.Count;
        }

        public ProfileItem Current
        {
            get { return _items[_index]; }
        }
    }
}
