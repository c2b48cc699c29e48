namespace SolriTia.UserManager.Properties {
    
    
    /// <summary>
    /// The sign-in service's domain and client id. They are settings (Settings.AuthDomain and
    /// Settings.AuthClientId, which a program's .config can set) and point at this machine.
    /// </summary>
    internal class Resources {
        
        internal static string AuthDomain {
            get {
                return Settings.Default.AuthDomain;
            }
        }
        
        internal static string AuthClientId {
            get {
                return Settings.Default.AuthClientId;
            }
        }
    }
}
