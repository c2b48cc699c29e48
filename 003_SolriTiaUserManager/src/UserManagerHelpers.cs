/*
 * Reads the proxy settings and the current user's identity from the user's stored XML data.
 * GetWebProxyFromSettings loads the settings dataset, adds a default row if it is empty, and
 * builds a proxy only when the proxy option is on. GetCurrentUser prefers the signed-in user and
 * otherwise falls back to the local user database file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using static ElreRia.ReadXmlExtension;

namespace SolriTia.UserManager
{
    public class UserManagerHelpers
    {
        public static WebProxy GetWebProxyFromSettings()
        {
            string UserSettingsDatasetPath = ElreRia.Helpers.GetUserSettingsDatasetPath();
            ElreRia.UserSettings userSettings = new ElreRia.UserSettings();
            userSettings.SafeReadXml(UserSettingsDatasetPath, Mode.IgnoreSchema);

            // An empty settings table gets one default row so that the reads of row 0 below cannot
            // fail. That row exists only in memory, since nothing here writes it back.
            if (userSettings.Singles.Count() == 0)
            {
                userSettings.Singles.AddSinglesRow(true, true, false, "", "", "", true, true, true, true, false, ElreRia.Helpers.GetArchiCADSolriTiaFolderPath(), "");
            }
            
            bool useProxy = false;

            // A null UseProxy column counts as false, so a missing value means no proxy and the
            // method returns null.
            if (!userSettings.Singles[0].IsUseProxyNull())
            {
                useProxy = userSettings.Singles[0].UseProxy;
            }

            WebProxy wp = null;

            if (useProxy)
            {
                
                // A missing server, user name or password each becomes an empty string rather than
                // null.
                string ProxyServerAndPort = "";
                if (!userSettings.Singles[0].IsProxyServerAndPortNull())
                {
                    ProxyServerAndPort = userSettings.Singles[0].ProxyServerAndPort;
                }
                string ProxyUsername = "";
                if (!userSettings.Singles[0].IsProxyUsernameNull())
                {
                    ProxyUsername = userSettings.Singles[0].ProxyUsername;
                }
                string ProxyPassword = "";
                if (!userSettings.Singles[0].IsProxyPasswordNull())
                {
                    ProxyPassword = userSettings.Singles[0].ProxyPassword;
                }

                wp = new WebProxy(ProxyServerAndPort);
                // Credentials are attached even when the user name and password are both empty.
                wp.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword);
            }

            return wp;
        }

        /// <summary>
        /// Returns the user id and sets email through the out parameter. Email gets a default
        /// first, so every return path leaves it assigned.
        /// </summary>
        public static string GetCurrentUser(out string email)
        {
            email = "anonymous@users.example";
            // A signed-in user takes priority: its id and email are returned, and the local file
            // is not read.
            Auth0User user = Auth0authentication.GetCurrentAuth0User();

            if (user != null)
            {
                email = user.Email;
                return user.UserId;
            }
            else
            {
                string userDataFilePath = ElreRia.Helpers.GetUserDataFilePath();

                if (File.Exists(userDataFilePath))
                {
                    UserDatabase userDatabase = new UserDatabase();
                    userDatabase.SafeReadXml(userDataFilePath, Mode.IgnoreSchema);

                    // Only the first CurrentUser row is used.
                    if (userDatabase.CurrentUser.Count() > 0)
                    {
                        UserDatabase.CurrentUserRow currentUser = userDatabase.CurrentUser.First();

                        // An empty GUID falls through to return an empty string with the default
                        // email.
                        if (currentUser.UserGUID != "")
                        {
                            foreach (UserDatabase.UsersRow row in userDatabase.Users)
                            {
                                // Email comes from the first Users row whose GUID matches and
                                // whose email is not null. If no row matches, the GUID is still
                                // returned with the default email.
                                if (row.GUID == currentUser.UserGUID && !row.IsEmailNull())
                                {
                                    email = row.Email;
                                    break;
                                }
                            }
                            return currentUser.UserGUID;
                        }
                    }
                }
            }
            // An empty string means no user was found: there is no signed-in user, no file, no
            // CurrentUser row, or the GUID is empty.
            return "";
        }
    }
}
