using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Diagnostics;
using VeldeVo;
using ElreRia;
using System.Reflection;
using log4net;

namespace SolriTia.UserManager
{
    /// <summary>
    /// Checks the older machine-bound registration kept in the local user file, and bridges to the
    /// newer credential-store sign-in.
    /// </summary>
    public class ClientLogInController
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set by CheckUserRegistration while it reads the file, even when the check later fails.
        /// Nothing here resets them.
        /// </summary>
        public static string UserGUID = "";
        public static string UserEmail = "";

        public const string SOLRITIA_MANAGER_DEV_PATH = @"C:\Program Files\SolriTia\SolriTia\SolriTia.Application\SolriTia Manager.exe";

        public void LogIn()
        {
            return;
        }
        /// <summary>
        /// StartManager
        /// 
        /// This method checks the local database for correctly registered user 
        /// 
        /// This method returns true if user is correctly registered 
        /// </summary>
        /// <returns></returns>
        public bool CheckUserRegistration()
        {
            // Returns true only when every step holds: the file exists, it has a CurrentUser row
            // with a non-empty GUID, that GUID has a Users row, and one of three machine checks
            // decrypts to "<machine id>|<email>". Any missing step returns false.
            CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: CheckUserRegistration start");

            string userDataFilePath = Helpers.GetUserDataFilePath();

            if (!File.Exists(userDataFilePath))
            {
                return false;
            }

            CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: UserData datasetfile: " + userDataFilePath);
            UserDatabase userdatabase = new UserDatabase();
            userdatabase.SafeReadXml(userDataFilePath, ReadXmlExtension.Mode.LoadingMode);
            CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: UserData datasetfile was opened succesfully");

            if (userdatabase.CurrentUser.Count() == 0)
            {
                return false;
            }
            else
            {
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get current user");
                // Only the first CurrentUser row is considered.
                UserDatabase.CurrentUserRow currentUser = userdatabase.CurrentUser[0];

                if (currentUser.UserGUID == "")
                {
                    return false;
                }
                else
                {
                    CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get UserGUID");
                    UserGUID = currentUser.UserGUID;

                    CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get user row and email");
                    UserDatabase.UsersRow currentuser = userdatabase.Users.FindByGUID(UserGUID);
                    if (currentuser == null)
                    {
                        return false;
                    }
                    else {
                        string email = currentuser.Email;
                        UserEmail = email;

                        CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get HostID");
                        // Tried in this order, stopping at the first match: lower-cased host id,
                        // host id as returned, then MAC address. A registration may have been
                        // stored under any one of them.
                        if (checkHostIDAuthentication(userdatabase, email) || checkHostIDAuthentication2(userdatabase, email) || checkMACAuthentication(userdatabase, email))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
        }

        private bool checkMACAuthentication(UserDatabase userdatabase, string email)
        {
            string mac = NetworkAdapter.GetMacAddress();
            string rawkey = mac + "|" + email;
            CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get authenticationrequests");
            var authenticationRequests = userdatabase.AuthenticationRequests.Cast<UserDatabase.AuthenticationRequestsRow>().Where(
                row => (row.UserGUID == UserGUID) && (row.HostID == mac)
                );
            if (authenticationRequests.Count() == 0)
            {
                return false;
            }
            else
            {
                // When several rows match, only the first is checked.
                UserDatabase.AuthenticationRequestsRow authenticationrequest = authenticationRequests.First<UserDatabase.AuthenticationRequestsRow>();
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get authentication key");
                string encryptedkey = authenticationrequest.AuthenticationCode;

                //decrypt the stored key and compare it to the raw key and return result
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: CheckUserRegistration end before return values");
                Crypting crypting = new Crypting(mac);
                string encryptedRawKey = crypting.Decrypt(encryptedkey);
                if (rawkey == encryptedRawKey)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Check if authentication has been made with hostId
        /// </summary>
        /// <param name="userdatabase"></param>
        /// <returns>
        /// True - autheticated - False - Not authenticated. 
        /// </returns>
        private bool checkHostIDAuthentication(UserDatabase userdatabase, string email)
        {
            //NetworkAdapter.GetHostID() returns the HostID in lowercase
            string hostid = NetworkAdapter.GetHostID();

            // Same steps as checkMACAuthentication, but keyed on the lower-cased host id.
            string rawkey = hostid + "|" + email;
            CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get authenticationrequests");
            var authenticationRequests = userdatabase.AuthenticationRequests.Cast<UserDatabase.AuthenticationRequestsRow>().Where(
                row => (row.UserGUID == UserGUID) && (row.HostID == hostid)
                );
            if (authenticationRequests.Count() == 0)
            {
                return false;
            }
            else
            {
                UserDatabase.AuthenticationRequestsRow authenticationrequest = authenticationRequests.First<UserDatabase.AuthenticationRequestsRow>();
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get authentication key");
                string encryptedkey = authenticationrequest.AuthenticationCode;

                //decrypt the stored key and compare it to the raw key and return result
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: CheckUserRegistration end before return values");
                Crypting crypting = new Crypting(hostid);
                string encryptedRawKey = crypting.Decrypt(encryptedkey);
                if (rawkey == encryptedRawKey)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Check if authentication has been made with hostId
        /// </summary>
        /// <param name="userdatabase"></param>
        /// <returns>
        /// True - autheticated - False - Not authenticated. 
        /// </returns>
        private bool checkHostIDAuthentication2(UserDatabase userdatabase, string email)
        {
            //NetworkAdapter.GetHostID_Without_ToLower() returns the HostID and doesn't make the value lowercase
            string hostid = NetworkAdapter.GetHostID_Without_ToLower();

            // Differs from checkHostIDAuthentication only in letter case. Case matters because
            // both the HostID match and the key comparison are case-sensitive.
            string rawkey = hostid + "|" + email;
            CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get authenticationrequests");
            var authenticationRequests = userdatabase.AuthenticationRequests.Cast<UserDatabase.AuthenticationRequestsRow>().Where(
                row => (row.UserGUID == UserGUID) && (row.HostID == hostid)
                );
            if (authenticationRequests.Count() == 0)
            {
                return false;
            }
            else
            {
                UserDatabase.AuthenticationRequestsRow authenticationrequest = authenticationRequests.First<UserDatabase.AuthenticationRequestsRow>();
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: Get authentication key");
                string encryptedkey = authenticationrequest.AuthenticationCode;

                //decrypt the stored key and compare it to the raw key and return result
                CommonHelpers.WriteLogLine("SolriTia.UserManager.ClientLogInController: CheckUserRegistration end before return values");
                Crypting crypting = new Crypting(hostid);
                string encryptedRawKey = crypting.Decrypt(encryptedkey);
                if (rawkey == encryptedRawKey)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Shows the Auth0 browser based sign-in window
        /// </summary>
        /// <returns></returns>
        public bool ShowAuth0SignInWindow()
        {

            // A new window each call. ShowDialog blocks until it closes. The window is made inside
            // the try, so a window that cannot be made (no WPF, as under Mono) is not signed in either.
            Func<bool?> showWindow = () => new Auth0SignInWindow().ShowDialog();

            try
            {
                var result = showWindow();
                // A null DialogResult counts as false. Only a successful sign-in sets true.
                return result.GetValueOrDefault();

            } catch (Exception)
            {
                // Any exception from the dialog is reported as not signed in.
                return false;
            }
        }
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI. LocalPath turns it into a plain path to this assembly's
                // folder.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            }
        }
        /// <summary>
        /// Open SolriTia Manager
        /// </summary>
        /// <returns></returns>
        public bool OpenLibraryManager()
        {
            // The manager is expected in a SolriTia.Application subfolder next to this assembly.
            string solriTiaManagerPath = FileHelpers.PathCombine(AssemblyDirectory, @"SolriTia.Application\SolriTia Manager.exe");
            if (File.Exists(solriTiaManagerPath))
            {
                System.Diagnostics.Process solriTiaMgr = new Process();
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                info.FileName = solriTiaManagerPath;
                info.WorkingDirectory = System.IO.Path.GetDirectoryName(solriTiaManagerPath);
                solriTiaMgr.StartInfo = info;
                solriTiaMgr.Start();
                // The manager has already been started whatever this returns. The result reflects
                // only the older registration check, and the started process is not waited for.
                return CheckUserRegistration();
            }
            else
            {
                MessageBox.Show("Could not find " + solriTiaManagerPath, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }
        }

        /// <summary>
        /// Check if the users is ready to go. If the user credentials are not in the SecureStorage we need to check if the list has been previously authenticated.
        /// NB! this should be removed before release of version X when its estimated most (90%) are migrated to the new authentication system.
        /// </summary>
        /// <returns>True if user is good to go</returns>
        public bool AreCredentialsInSecureStore()
        {

            // If is in secure store the user has been authenticated succesfully before
            // Note! This should be refreshed normally in another way when the new authentication modules are in place
            var current_user = Auth0authentication.GetCurrentAuth0User();

            // Any readable version 2 entry counts as signed in, including one just migrated from
            // version 1. The refresh token is not checked with the provider.
            if (current_user != null)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Tries to return sign in to use user email.
        /// First we check the creds and then it make sense to request the login data.
        /// </summary>
        /// <returns>
        /// User email as string or empty string
        /// </returns>
        public static string GetUserEmail()
        {
            // Order matters: the credential store is read first, which may migrate a version 1
            // entry as a side effect. The older file is only read after that.
            var controller = new ClientLogInController();

            // Check for new Auth0 credentials first and then the older ones
            if (controller.AreCredentialsInSecureStore())
            {
                return Auth0authentication.GetCurrentAuth0User().Email;
            }

            // Check for existing credentials
            if (!controller.CheckUserRegistration())
            {
                return "";
            }

            // UserEmail was set by the CheckUserRegistration call above.
            return UserEmail.Trim(); // There may be unwanted prior or trailing blanks
        }
    }
}
