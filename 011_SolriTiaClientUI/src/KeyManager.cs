using System;
using System.Security.Cryptography;
using System.Text;
using VeldeVo;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// The product's licence check. No licence is present on this installation and this code base
    /// holds no licence data and no way to make one, so every check answers "not licensed": the
    /// window then shows its refusal messages (MainWindow LibraryHTMLLoaded, OpenOpenCADExpress).
    /// </summary>
    public class KeyManager
    {
        /// <summary>Whether the installed browser component may show the free-plus library. Not licensed.</summary>
        public static bool IsChromiumProductFreePlusLibAllowed()
        {
            return false;
        }

        /// <summary>Whether the central licence covers the CAD program for this computer. Not licensed.</summary>
        public static bool IsCadSoftwareAuthorized(ConstsAndEnums.CADSoftware module, string computerRegistrationID)
        {
            return false;
        }

        /// <summary>This computer's registration id: a hash of its name and the user's name.</summary>
        public static string GetComputerRegistrationID()
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }

        public static string GetSolriTiaPurchaseUrl()
        {
            return "https://www.solritia.example/purchase?registrationid=" + GetComputerRegistrationID();
        }

        public static void WriteLog(string message)
        {
            CommonHelpers.WriteLogLine(message, true, "", false);
        }

        /// <summary>Whether the licensor's password is held for this computer. None is.</summary>
        public bool ComparePassword(string licensor)
        {
            return false;
        }
    }

    /// <summary>
    /// A supplier as the OpenCADExpress action uses it: its GUID, its licensor and the path of the
    /// program it opens, as the Suppliers row carries them.
    /// </summary>
    public class Supplier
    {
        public string SupplierGUID;
        public string Licensor;
        public string Path;

        public static implicit operator Supplier(ElreRia.SolriTiaDataset.SuppliersRow row)
        {
            if (row == null)
                return null;
            return new Supplier
            {
                SupplierGUID = row.GUID,
                Licensor = row.Table.Columns.Contains("Licensor") ? row["Licensor"] as string : null,
                Path = row.Table.Columns.Contains("Path") ? row["Path"] as string : null
            };
        }
    }

    /// <summary>The command line of a program opened for a supplier's item.</summary>
    public static class ConfigHelper
    {
        public static string GenerateArgs(string supplierGUID, string itemGUID)
        {
            return "/supplier " + supplierGUID + " /item " + itemGUID;
        }
    }
}
