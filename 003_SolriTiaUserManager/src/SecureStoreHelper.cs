using AdysTech.CredentialManager;
using log4net;
using Newtonsoft.Json;
using ElreRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Principal;

namespace SolriTia.UserManager
{
    /// <summary>
    /// Keeps the sign-in data as a generic credential in Windows Credential Manager. Version 1 used
    /// one name shared by every Windows user on the machine. Version 2 names are per Windows user.
    /// </summary>
    public class SecureStoreHelper
    {

        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        // Credential Manager app nanem schema
        private const string APP_NAME_V1 = "SolriTiaLibraryManager"; // First version name to be removed
        private const string APP_NAME_V2 = "SolriTiaLibrary"; // Version 2 and later name

        /// <summary>
        /// Stores a Dictionary to Windows Credential Manager and then appends current user to the name
        /// If a dict exists its deleted first!
        /// Length may exeed only ~1280 chars
        /// </summary>
        /// <param name="secretData"></param>
        /// <returns>True if succesful</returns>
        public static bool StoreAppData(Dictionary<string, string> secretData)
        {

            // The 1280 limit applies to the Base64 text, which is about 4/3 of the JSON length.
            // For example, 960 characters of JSON encode to exactly 1280.
            var jsonData = Utils.ConvertToB64(JsonConvert.SerializeObject(secretData));

            if (jsonData.Length > 1280)
                throw new Exception("Credential Manager can only store up to 1280 characters");

            Helpers.RemoveUserDataFile();

            // Creds are stored separately for each user - cred name formatting below
            var credName = new NetworkCredential(WindowsIdentity.GetCurrent().Name.Split('\\').Last(), jsonData);

            // SaveCredentails overwrites, if credName already exists
            return CredentialManager.SaveCredentials(MakeCredStoreName(), credName) != null;
        }

        /// <summary>
        /// Get the name of CredStore credential for the current user
        /// </summary>
        /// <param name="isVer1"></param>
        /// <returns></returns>
        private static string MakeCredStoreName(bool isVer1 = false)
        {
            if (isVer1)
                return APP_NAME_V1;

            var userName = WindowsIdentity.GetCurrent().Name.Split('\\').Last();
            return APP_NAME_V2 + "/" + userName;
        }
        /// <summary>
        /// Reads the named generic credential; null when there is none. A system without the Windows
        /// credential store (no Advapi32, as under Mono on Linux) holds none.
        /// </summary>
        private static NetworkCredential ReadCredentials(string credStoreName)
        {
            try
            {
                return CredentialManager.GetCredentials(credStoreName, CredentialType.Generic);
            }
            catch (DllNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Removed stored secrets 
        /// </summary>
        /// <returns>True if succesful</returns>
        public static bool RemoveUserData(bool isVer1 = false)
        {

            var credStoreName = MakeCredStoreName(isVer1);

            // Check that the store has named cred, if not an exception is thrown
            if (ReadCredentials(credStoreName) == null)
                return true;

            // The username is appended to the cred store name 
            try
            {
                return CredentialManager.RemoveCredentials(credStoreName);
            } catch(Exception e)
            {
                _log.Error("Error removing credentials from secure store " + credStoreName, e);
                return false;
            }

        }

        /// <summary>
        /// Returns secrets from the Windows Credential Store
        /// </summary>
        /// <returns></returns>
        public static Auth0User GetUserData()
        {

            // A version 1 entry is rewritten in version 2 format for the current Windows user,
            // then removed. If storing fails, null is returned and the version 1 entry stays, so
            // the next call retries. The removal result is ignored; if removal fails, a later call
            // migrates again and overwrites the same version 2 entry.
            var user_v1 = GetCredStoreVer1UserData();
            
            if (user_v1 != null)
            {
                // convert the user to version 2 format, remove the old and return a new user
                var secret_data = new Dictionary<string, string>() { { "id", user_v1.UserId }, { "email", user_v1.Email }, { "refresh_token", user_v1.RefreshToken } };

                if (!StoreAppData(secret_data))
                    return null; // Something went wrong 

                // Remove the old store  and return the new user
                RemoveUserData(true);

            }

            // Look for creds with version 2+ name format
            return GetCredStoreVer2UserData();

        }

        /// <summary>
        /// Get version 2 CredStore user data with current users name as post- suffix
        /// </summary>
        /// <returns>Auth0User or null</returns>
        public static Auth0User GetCredStoreVer2UserData()
        {

            var credStoreName = MakeCredStoreName();
            var userCredentials = ReadCredentials(credStoreName);

            if (userCredentials == null) // If credentials are not previously stored there are no user data
                return null;

            // Convert user Base64 -> UTF-8 -> Base64
            var userData = Utils.ConvertFromB64(Utils.ConvertToUtf8(userCredentials.Password));

            // Tranfer all the data to the user object
            try
            {
                var usr = JsonConvert.DeserializeObject<Dictionary<string, string>>(userData);

                // All three keys are required; anything less is treated as no stored user.
                if (usr == null || !usr.ContainsKey("id") || !usr.ContainsKey("email") || !usr.ContainsKey("refresh_token"))
                    return null;

                return new Auth0User()
                {
                    UserId = usr["id"],
                    Email = usr["email"],
                    RefreshToken = usr["refresh_token"]
                };
            }
            catch (Exception e)
            {
                _log.Error("Could not retreive stored data from " + credStoreName, e);
                return null;
            }

        }

        /// <summary>
        /// Gets version 1 Cred Store credentials without user name as post fix
        /// NB! This method is planned to be removed when most (80-90%) users are migrated to new authentication version (version 2 etc.)
        /// </summary>
        /// <returns>Auth0User or null</returns>
        public static Auth0User GetCredStoreVer1UserData()
        {

            var userCredentials = ReadCredentials(MakeCredStoreName(true));

            if (userCredentials == null)
                return null;

            // Version 1 held plain JSON without Base64, with the id under "sub" and the email as
            // the credential user name.
            var usr = JsonConvert.DeserializeObject<Dictionary<string, string>>(userCredentials.Password);

            if (usr == null || !usr.ContainsKey("sub") || !usr.ContainsKey("refresh_token"))
                return null;

            var email = userCredentials.UserName;

            return new Auth0User()
            {
                UserId = usr["sub"],
                Email = email,
                RefreshToken = usr["refresh_token"]
            };
        }
    }

    public class Auth0User
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string RefreshToken { get; set; }
    }
}
