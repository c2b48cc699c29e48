/*
 * Static URL helpers. One sends a request and returns true only for an HTTP 200 response. The
 * other percent-escapes a URL, with optional escaping of & and ?.
 */
using System;
using System.Net;

namespace VeldeVo {
    public class WebHelpers {
        #region [Public Static Methods]

        /// <summary>
        /// checks the url if accessible
        /// </summary>
        /// <param name="connectto">URL</param>
        /// <returns></returns>
        public static bool IsConnectionAvailable(string connectto) {
            try {
                HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(connectto);
                // Timeout is in milliseconds, so the request waits up to 60 seconds.
                objRequest.Timeout = 60000;
                HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
                if (objResponse.StatusCode == HttpStatusCode.OK) {
                    objResponse.Close();
                    return (true);
                }
                objResponse.Close();
                return (false);
            }
            catch {
                // Any exception yields false, including a malformed URL and the WebException that
                // GetResponse throws for error statuses.
                return false;
            }
        }

        public static string URLEncode(string sURL, bool bReplaceEtSign, bool bReplaceQuestionSign) {
            // EscapeUriString leaves & and ? as they are, so the flags encode them afterwards. For
            // example, "a b?x&y" with both flags becomes "a%20b%3fx%26y".
            sURL = Uri.EscapeUriString(sURL);
            if (bReplaceEtSign)
                sURL = sURL.Replace("&", "%26");
            if (bReplaceQuestionSign)
                sURL = sURL.Replace("?", "%3f");

            return sURL;
        }

        #endregion
    }
}
