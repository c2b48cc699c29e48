/*
 * Drives a borderless sign-in dialog whose links show whether a user is held in the secure store
 * and whether the auth domain can be reached. On load it first picks the signed-in or signed-out
 * layout, then enables or disables the links from a connectivity check. Link handlers call the
 * static Auth0authentication methods, which open browser views and return (success, error) tuples.
 * The handlers map those tuples onto the UI state methods below. The window closes with
 * DialogResult true only after a successful sign-in; sign-out, cancel and the close button set it
 * false.
 */
using log4net;
using DaldeVo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace SolriTia.UserManager
{
    /// <summary>
    /// Interaction logic for Auth0SignInWindow.xaml
    /// </summary>
    public partial class Auth0SignInWindow : Window
    {
        private readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Raw error text from the last failed sign-in, saved by UnauthorizedErrorState so the
        /// more-info link can show it later.
        /// </summary>
        private string errorMessage;

        public Auth0SignInWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Window.Loaded event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // InitializeStateAsync is not awaited, but its layout is set before its first await,
            // so CheckAuthConnection runs after it. If the order were reversed, SignedOutState
            // would clear the no-connection error text.
            InitializeStateAsync();
            CheckAuthConnection();
        }

        /// <summary>
        /// Configure user interface based on login state  
        /// </summary>
        private async void InitializeStateAsync()
        {

            // Non-null means an entry with id, email and refresh token exists in the credential
            // store; reading it may also migrate a version 1 entry to the per-user name.
            var user = Auth0authentication.GetCurrentAuth0User();

            if (user == null)
            {
                SignedOutState();

                // Because the window is shown the user wants to use the login 
                // The cached client credentials might be wrong
                if (Auth0authentication.CheckAuth0Connection())
                {
                    // LogoutAsync opens a browser against the domain and then deletes the stored
                    // entry, so it is only attempted when the domain answers.
                    await Auth0authentication.LogoutAsync();
                }
            }
            else
            {
                SignedInState(user.Email);
            }
        }

        private void CheckAuthConnection()
        {
            // Makes a blocking web request on the UI thread; any failure counts as no connection.
            var result = Auth0authentication.CheckAuth0Connection();

            if (!result)
            {
                NoConnectionErrorState();
                return;
            }

            HasConnectionState();

        }

        /// <summary>
        /// Re-enables the links and clears the error but leaves link visibility alone, so it works
        /// on top of either layout.
        /// </summary>
        private void HasConnectionState()
        {
            SignInOut_link.IsEnabled = true;
            SignUp_link.IsEnabled = true;
            ResetPassword_link.IsEnabled = true;
            ErrorMessage_text.Visibility = Visibility.Collapsed;
            ErrorMessage_text.Text = "";
            MoreInfo_link.Visibility = Visibility.Collapsed;
        }
        #region UI states
        /// <summary>
        /// Also clears the error text and hides the more-info link, so each error state calls this
        /// first and then sets its own message.
        /// </summary>
        private void SignedOutState()
        {
            SignInOut_link.Text = "SIGN IN";

            SignUp_link.Visibility = Visibility.Visible;
            Or_text.Visibility = Visibility.Visible;
            ResetPassword_text.Visibility = Visibility.Visible;
            ResetPassword_link.Visibility = Visibility.Visible;

            CurrentUser_label.Text = "Please sign in with your e-mail address or sign up.";
            ErrorMessage_text.Visibility = Visibility.Collapsed;
            ErrorMessage_text.Text = "";
            MoreInfo_link.Visibility = Visibility.Collapsed;
        }

        private void SignedInState(string userName)
        {
            SignInOut_link.Text = "SIGN OUT";

            SignUp_link.Visibility = Visibility.Collapsed;
            Or_text.Visibility = Visibility.Collapsed;
            ResetPassword_text.Visibility = Visibility.Collapsed;
            ResetPassword_link.Visibility = Visibility.Collapsed;

            CurrentUser_label.Text = "Signed in with " + userName;
            ErrorMessage_text.Visibility = Visibility.Collapsed;
            ErrorMessage_text.Text = "";
            MoreInfo_link.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Sign-up stores no credentials, so the layout stays signed out and only the label
        /// changes.
        /// </summary>
        private void RegistrationThanksState()
        {
            SignedOutState();
            CurrentUser_label.Text = "Thank you for registering, please check your email, we have sent you a confirmation link.";
        }

        /// <summary>
        /// Only disables the links; their text and visibility from the earlier layout stay as they
        /// were.
        /// </summary>
        private void NoConnectionErrorState()
        {
            SignInOut_link.IsEnabled = false;
            SignUp_link.IsEnabled = false;
            ResetPassword_link.IsEnabled = false;
            ErrorMessage_text.Visibility = Visibility.Visible;
            ErrorMessage_text.Text = "Cannot connect to the Internet, please check your network settings.";
            MoreInfo_link.Visibility = Visibility.Collapsed;
        }

        private void EmailNotVerifiedErrorState()
        {
            SignedOutState();
            ErrorMessage_text.Visibility = Visibility.Visible;
            ErrorMessage_text.Text = "Please confirm your registration, we have sent a confirmation link to your email address.";
            MoreInfo_link.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The visible text is fixed; the raw error is kept only for the more-info link.
        /// </summary>
        private void UnauthorizedErrorState(string errorMessage)
        {
            SignedOutState();
            ErrorMessage_text.Visibility = Visibility.Visible;
            ErrorMessage_text.Text = "There was an error in the authentication, please make sure your login credentials are correct and have the latest version of the application. If the problem persists, please contact support info@support.example.";
            MoreInfo_link.Visibility = Visibility.Visible;
            this.errorMessage = errorMessage;
        }

        private void ErrorInfoState(string errorMessage)
        {
            MsgBox.ShowErrorInfo(errorMessage, "Authentication error");
        }
        #endregion

        /// <summary>
        /// Item1 is true only when the sign-up view returned without error; otherwise the window is
        /// left unchanged.
        /// </summary>
        private async void SignUp_link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var result = await Auth0authentication.ShowSignUpViewAsync();

            if (result.Item1)
            {
                RegistrationThanksState();
            }

        }

        /// <summary>
        /// The result is ignored: the reset view logs out first, so after it closes the layout is
        /// reset to signed out.
        /// </summary>
        private async void ResetPassword_link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var result = await Auth0authentication.ShowResetPasswordViewAsync();
            SignedOutState();
        }

        /// <summary>
        /// The stored user is read again on each click, so this link acts as sign-out when an entry
        /// exists and as sign-in otherwise.
        /// </summary>
        private async void SignInOut_link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Clicked SIGN OUT with current user 
            if (Auth0authentication.GetCurrentAuth0User() != null)
            {
                await Auth0authentication.LogoutAsync();
                SignedOutState();
                CloseWindow();
            } else
            { 
                var result = await Auth0authentication.ShowLoginViewAsync();

                if (!result.Item1 && result.Item2 == "EmailNotVerified")
                {
                    // Show not verified messages
                    EmailNotVerifiedErrorState();
                }

                // For example, "UserCancel" leaves the signed-out layout unchanged, while any
                // other error string is passed on and shown through the more-info link.
                if (! (new List<string>() { "EmailNotVerified", "UserCancel"}).Contains(result.Item2) )
                {
                    // Any other issue show an error message
                    UnauthorizedErrorState(result.Item2);
                }

                // The stored user is read back so its email can be shown before the window closes.
                if (result.Item1)
                {
                    // Close with success
                    SignedInState(Auth0authentication.GetCurrentAuth0User().Email);

                    this.DialogResult = true;
                    this.Close(); // DialogResult = true is not working werll on external dialogs, this will trigger the result evaluation
                }
            }


        }


        private void MoreInfo_link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ErrorInfoState(errorMessage);
        }

        private void Cancel_link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CloseWindow();
        }

        #region Window action methods

        private void X_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseWindow();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the click as handled and lets the borderless window be dragged by this border;
            // DragMove needs the left button held down.
            e.Handled = true;
            this.DragMove();
        }

        /// <summary>
        /// Setting DialogResult only works on a window opened with ShowDialog and throws otherwise;
        /// the caller reads false as not signed in.
        /// </summary>
        private void CloseWindow()
        {
            this.DialogResult = false;
            Close();
        }
        #endregion
    }
}
