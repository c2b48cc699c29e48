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
}
