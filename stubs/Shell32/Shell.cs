// Plain stand-in for the Windows shell's Shell32 COM objects, written from this project's calls (016
// CalneNor, which repoints desktop shortcuts). There is no Windows shell here: a folder lists the files that
// are in it, but a shortcut (.lnk) cannot be read, so GetLink fails for every item, as it does for an item
// that is no shortcut, and no ShellLinkObject is ever handed out.
using System;
using System.IO;

namespace Shell32
{
    public class Shell
    {
        public Folder NameSpace(string dir)
        {
            return new Folder(dir);
        }
    }

    public class Folder
    {
        readonly string _path;

        public Folder(string path)
        {
            _path = path;
        }

        public FolderItems Items()
        {
            return new FolderItems(_path);
        }
    }

    public class FolderItems
    {
        readonly string _folder;

        public FolderItems(string folder)
        {
            _folder = folder;
        }

        // The item of that name in the folder, or null when the folder has none.
        public FolderItem Item(string name)
        {
            string path = System.IO.Path.Combine(_folder, name);
            return File.Exists(path) || Directory.Exists(path) ? new FolderItem(path) : null;
        }
    }

    public class FolderItem
    {
        public FolderItem(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public object GetLink
        {
            get { throw new NotSupportedException("There is no Windows shell here to read the shortcut " + Path); }
        }
    }

    // A shortcut as the shell hands it out; this stand-in hands none out.
    public interface ShellLinkObject
    {
        FolderItem Target { get; }
        string Path { get; set; }
        void Save();
    }
}
