// Plain stand-in for the Windows Script Host's shell objects, written from this project's calls (019
// SupplierButton, which adds a desktop shortcut). There is no Windows shell here: special folders are
// the ones .NET knows by the same name, and a shortcut keeps what is set on it, but saving it fails, since
// no shortcut (.lnk) can be written without the shell.
using System;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public WshSpecialFolders SpecialFolders { get; } = new WshSpecialFolders();

        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    public class WshSpecialFolders
    {
        // The folder's path, or an empty string for a name that is no special folder.
        public object Item(ref object index)
        {
            Environment.SpecialFolder folder;
            return Enum.TryParse(index as string, true, out folder) ? Environment.GetFolderPath(folder) : "";
        }
    }

    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    class WshShortcut : IWshShortcut
    {
        readonly string _pathLink;

        public WshShortcut(string pathLink)
        {
            _pathLink = pathLink;
        }

        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            throw new NotSupportedException("There is no Windows shell here to write the shortcut " + _pathLink);
        }
    }
}
