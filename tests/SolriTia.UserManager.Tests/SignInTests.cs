using System;
using System.IO;
using System.Xml.Linq;
using ElreRia;
using VeldeVo;
using Xunit;

namespace SolriTia.UserManager.Tests
{
    /// <summary>
    /// The sign-in checks that 020 WebLibForm runs before it opens. Mono keeps the registry under
    /// MONO_REGISTRY_PATH and AppData (where UserData.xml lies) under XDG_CONFIG_HOME: both point
    /// into this test's folder. Linux has no Windows credential store, so the store holds nobody here.
    /// </summary>
    public class SignInTests : IDisposable
    {
        readonly string _root = Path.Combine(Path.GetTempPath(), "UserManagerTests_" + Guid.NewGuid().ToString("N"));

        public SignInTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_root, "appdata"));
        }

        public void Dispose() { if (Directory.Exists(_root)) Directory.Delete(_root, true); }

        // The legacy user database as the manager program writes it: current user, users, and the
        // authentication codes issued per machine.
        static void WriteUserDatabase(string email, params string[] hostIdAndCode)
        {
            var database = new XElement("UserDatabase",
                new XElement("CurrentUser", new XElement("UserGUID", "U1")),
                new XElement("Users", new XElement("GUID", "U1"), new XElement("Email", email)));
            for (int i = 0; i < hostIdAndCode.Length; i += 2)
                database.Add(new XElement("AuthenticationRequests", new XElement("UserGUID", "U1"),
                    new XElement("HostID", hostIdAndCode[i]), new XElement("AuthenticationCode", hostIdAndCode[i + 1])));
            database.Save(Helpers.GetUserDataFilePath());
        }

        [Fact]
        public void RegistrationForAnotherMachineOrWithAWrongCodeIsRefused()
        {
            var controller = new ClientLogInController();
            Assert.False(controller.CheckUserRegistration()); // no user database

            // A code issued to another machine, filed under that machine's host id.
            const string otherHost = "{6f1c2a0e-0000-4000-8000-0123456789ab}";
            WriteUserDatabase("ann@users.example", otherHost, new Crypting(otherHost).Encrypt(otherHost + "|ann@users.example"));
            Assert.False(controller.CheckUserRegistration());
            Assert.Equal("ann@users.example", ClientLogInController.UserEmail); // the user was found, the machine not

            // This machine's ids (host id both ways, MAC), each with a code that is not this machine's.
            string wrong = new Crypting(otherHost).Encrypt(NetworkAdapter.GetHostID() + "|bob@users.example");
            WriteUserDatabase("bob@users.example", NetworkAdapter.GetHostID(), wrong,
                NetworkAdapter.GetHostID_Without_ToLower(), wrong, NetworkAdapter.GetMacAddress(), wrong);
            Assert.False(controller.CheckUserRegistration());
            Assert.Equal("bob@users.example", ClientLogInController.UserEmail);
            Assert.Equal("", ClientLogInController.GetUserEmail());

            // Nobody is signed in, so the current user is the database's user (as the statistics report it).
            Assert.False(controller.AreCredentialsInSecureStore());
            Assert.Equal("U1", UserManagerHelpers.GetCurrentUser(out string email));
            Assert.Equal("bob@users.example", email);
        }
    }
}
