// Plain stand-in for the Auth0 sign-in client (Auth0Client, Auth0ClientOptions, WebBrowserBrowser), written
// from this project's calls (003 Auth0authentication). The sign-in service is not here and is not rebuilt:
// every sign-in is refused, as the service refuses one ("access_denied"), and signing out has no session to end.
using System.Threading.Tasks;
using IdentityModel.OidcClient;

namespace Auth0.OidcClient
{
    public class Auth0ClientOptions
    {
        public string Domain { get; set; }
        public string ClientId { get; set; }
        public string Scope { get; set; }
        public WebBrowserBrowser Browser { get; set; }
    }

    public class Auth0Client
    {
        readonly Auth0ClientOptions _options;

        public Auth0Client(Auth0ClientOptions options)
        {
            _options = options;
        }

        // No window opens and no one is signed in: the result is the refusal.
        public Task<LoginResult> LoginAsync(object extraParameters)
        {
            return Task.FromResult(new LoginResult("access_denied"));
        }

        // Nobody was signed in, so there is no session to end.
        public Task LogoutAsync()
        {
            return Task.CompletedTask;
        }
    }

    // The window in which the service's pages would be shown; none is shown here.
    public class WebBrowserBrowser
    {
        public WebBrowserBrowser(string title, int width, int height)
        {
            Title = title;
            Width = width;
            Height = height;
        }

        public string Title { get; }
        public int Width { get; }
        public int Height { get; }
    }
}
