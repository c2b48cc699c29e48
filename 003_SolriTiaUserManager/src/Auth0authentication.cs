/*
 * Wraps the Auth0 OIDC client so the sign-in, sign-up and password-reset views open in an embedded
 * browser. The browser is built from the domain and client id in the resources. Each public method
 * returns a (success, error) tuple. A verified login stores only the user id, email and refresh
 * token through SecureStoreHelper. Logout ends the browser session and then deletes that stored
 * entry, and every failure other than a user cancel calls it. The current user is read back from
 * the secure store, and connectivity is tested by opening the domain's root over HTTPS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using System.Reflection;
using Auth0.OidcClient;
using IdentityModel.OidcClient;
using log4net;
using Newtonsoft.Json;
using VeldeVo;


namespace SolriTia.UserManager
{
    public class Auth0authentication
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Read once when the class is first used; every client and the connectivity check share
        /// these values.
        /// </summary>
        private static readonly string AuthDomain = Properties.Resources.AuthDomain;
        private static readonly string AuthClientId = Properties.Resources.AuthClientId;

        /// <summary>
        /// Builds a new client on every call, so no client state is kept between views. The
        /// offline_access scope asks for the refresh token that StoreCredentials saves.
        /// </summary>
        private static async Task<LoginResult> ShowAuthViewAsync(
            string initialView,
            int browserWindowHeight = 500,
            int browserWindowWidth = 500,
            string browserWindowTitle = "Authenticating SolriTia ...",
            Dictionary<string, string> additionalParams = null)
        {

            var domain = AuthDomain;
            var clientId = AuthClientId;
            var client = new Auth0Client(
                new Auth0ClientOptions
                {
                    Domain = domain,
                    ClientId = clientId,
                    Scope = "openid profile offline_access email",
                    Browser = new Auth0.OidcClient.WebBrowserBrowser(browserWindowTitle, browserWindowWidth, browserWindowHeight)
                }
            );

            var parameters = new Dictionary<string, string>()
            {
                { "initialview", initialView },
                { "prdlbsw_version", SolriTiaVersion.GetVersionString() }
            };

            // Only the password reset passes extra parameters (the email prefill); the other views
            // send just these two.
            var authParams = additionalParams != null
                                ? Utils.MergeDictionaries(parameters, additionalParams)
                                : parameters;

            // Errors come back in the result's IsError and Error; callers treat the Error value
            // "UserCancel" separately.
            var result = await client.LoginAsync(authParams);

            return result;

        }

        /// <summary>
        /// Launches Auth0 sign-in window and stores the result in SecureStore
        /// NB! Auth0 sessions are separate from windows sessions (Access tokens SHOULD NOT be stored)
        /// </summary>
        /// <returns>
        /// if succesful returns tuple (true, null)
        /// if not sucessful returns tuple (false, errormessage)
        /// </returns>
        public static async Task<Tuple<bool,string>> ShowLoginViewAsync()
        {
            var result = await ShowAuthViewAsync("login");

            if (result.IsError)
            {
                // Any error other than a cancel logs out, which also deletes the stored
                // credentials.
                if (result.Error != "UserCancel")
                    await LogoutAsync();

                return Tuple.Create(false, result.Error);
            }

            // The claim's string value must be exactly "true"; any other value, e.g. "false", logs
            // out and reports "EmailNotVerified".
            var isEmailVerified = result.User.FindFirst("email_verified").Value;

            if (isEmailVerified != "true")
            {
                await LogoutAsync();
                return Tuple.Create(false, "EmailNotVerified");
            }

            //Store refresh_token etc.
            var saveCredentialsResult = StoreCredentials(result);
            // StoreCredentials turns both a false return and an exception into false, which gives
            // (false, "Error storing credentials").
            var errorMessage = saveCredentialsResult ? null : "Error storing credentials";

            return Tuple.Create(saveCredentialsResult, errorMessage);

        }

        /// <summary>
        /// Launches Auth0 sign-up window
        /// In situations where registration is necessary
        /// NB! Auth0 sessions are separate from windows sessions (Access tokens SHOULD NOT be stored)
        /// </summary>
        /// <returns>
        /// if successful returns tuple (true, null)
        /// if not sucessful return tuple (false, errormessage)
        /// </returns>
        public static async Task<Tuple<bool, string>> ShowSignUpViewAsync()
        {
            
            // 750 is the browser height; width and title keep their defaults.
            var result = await ShowAuthViewAsync("signup", 750);
            
            if (result.IsError)
            {
                if (result.Error != "UserCancel")
                    await LogoutAsync();

                return Tuple.Create(false, result.Error);
            }

            return Tuple.Create(true, (string)null);

        }

        /// <summary>
        /// Reset Auth0 users password 
        /// </summary>
        /// <returns></returns>
        public static async Task<Tuple<bool,string>> ShowResetPasswordViewAsync()
        {
            // After this logout the secure store is empty, so GetUserEmail falls back to the older
            // registration data and returns that email or an empty string.
            await LogoutAsync();

            // Only prefill the password reset email-field if there is an existing email available
            var email = ClientLogInController.GetUserEmail();
            // With an empty or null email, ShowAuthViewAsync gets null and sends only its own two
            // parameters.
            var parameters = String.IsNullOrEmpty(email) ? null : new Dictionary<string, string>() { { "email", email } };

            var result = await ShowAuthViewAsync("setpwd", 500, 500, "Authenticating SolriTia ...", parameters);

            if (result.IsError)
            {
                return Tuple.Create(false, result.Error);
            }

            //Send reset email was succesful
            return Tuple.Create(true, (string)null);
        }

        public static async Task<Tuple<bool,string>> LogoutAsync()
        {

            var domain = AuthDomain;
            var clientId = AuthClientId;

            // Separate from ShowAuthViewAsync: no scope, and a zero-size browser window titled for
            // logout.
            var client = new Auth0Client(
                new Auth0ClientOptions
                {
                    Domain = domain,
                    ClientId = clientId,
                    Browser = new Auth0.OidcClient.WebBrowserBrowser("Logging out...", 0, 0)
                }
            );

            await client.LogoutAsync();

            // Runs after the remote logout returns; RemoveUserData also returns true when nothing
            // was stored.
            var removeResult = SecureStoreHelper.RemoveUserData();
            var errorMessage = removeResult ? null : "Error removing stored credentials";

            return Tuple.Create(removeResult, errorMessage);
        }

        #region Helper methods

        /// <summary>
        /// A missing email or guid claim becomes a null value in the dictionary. False comes only
        /// from StoreAppData returning false or throwing, e.g. when the Base64 data exceeds 1280
        /// characters.
        /// </summary>
        private static bool StoreCredentials(LoginResult result)
        {
            bool stored = false;

            var username = result.User.FindFirst(c => c.Type == "email")?.Value;
            var user_id = result.User.FindFirst(c => c.Type == "http://schemas.solritia.com/identity/claims/guid")?.Value;
            
            var tokenData = new Dictionary<string, string>() { { "id", user_id }, { "email", username }, { "refresh_token", result.RefreshToken } };

            try
            {
                stored = SecureStoreHelper.StoreAppData(tokenData);

            } catch (Exception)
            {
                _log.Warn("Tokens not stored, Error saving credentials");
                return false;
            }
            
            return stored;
        
        }
        /// <summary>
        /// Returns null when no complete entry (id, email, refresh_token) can be read.
        /// </summary>
        public static Auth0User GetCurrentAuth0User()
        {
            return SecureStoreHelper.GetUserData();
        }
        #endregion

        /// <summary>
        /// Outputs the claim types with placeholder values in place of the real tokens and claim
        /// values.
        /// </summary>
        private static string LoginResultToJson(LoginResult result)
        {
            var secrets = new Dictionary<string, string>() {
                    {"id_token", "xxxx"},
                    {"access_token", "yyyy" },
                    {"refresh_token", "zzzz" }
                };

            foreach (var item in result.User.Claims)
            {
                if (!secrets.ContainsKey(item.Type))
                    secrets.Add(item.Type, "sssss");
            }

            return JsonConvert.SerializeObject(secrets, Formatting.Indented);
        }

        public static bool CheckAuth0Connection()
        {
            var domain = AuthDomain;
            var url = "https://" + domain;

            // Any exception, such as a DNS failure, an HTTP error status or a timeout, counts as
            // no connection; the response stream is opened and disposed without being read.
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead(url))
                    return true;
            }
            catch
            {
                return false;
            }

        }

    }
}
