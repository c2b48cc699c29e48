using System;
using Microsoft.Win32;

namespace VeldeVo
{
    public static class RegistryHelpers
    {
        /// <summary>
        /// Reads a value from a key given with its root, e.g. "hkey_local_machine\SOFTWARE\...".
        /// Returns oDefault when the key or the value is missing.
        /// </summary>
        public static object ReadRegistryValue(string sKey, string sValueName, object oDefault)
        {
            int nSeparator = sKey.IndexOf('\\');
            string sRoot = (nSeparator < 0 ? sKey : sKey.Substring(0, nSeparator)).ToUpperInvariant();
            RegistryKey oRoot = sRoot == "HKEY_CURRENT_USER" ? Registry.CurrentUser
                : sRoot == "HKEY_CLASSES_ROOT" ? Registry.ClassesRoot
                : sRoot == "HKEY_USERS" ? Registry.Users
                : Registry.LocalMachine;
            using (RegistryKey oKey = nSeparator < 0 ? oRoot : oRoot.OpenSubKey(sKey.Substring(nSeparator + 1)))
            {
                return oKey == null ? oDefault : oKey.GetValue(sValueName, oDefault);
            }
        }
    }
}
