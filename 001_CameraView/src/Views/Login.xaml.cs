/*
 * Drives the login page. It picks the UI culture from the query string and builds host and port
 * from the page address. It then hands the credentials to the manager from
 * PlatformDependentCreator and reacts to its ConfigLoadedEvent, either showing an error or
 * navigating to /MultiView. Login starts from the button, from Enter in either box, or on load
 * from the login and password_hash query parameters. On a Mac running Chrome, both boxes get extra
 * KeyDown handlers that mark the key handled and type the character themselves, using
 * GetPunctuation and a Shift flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CameraView.Localization;
using CameraView.LoginPageBehaviours;
using CydaTra;
using CydaTra.BrirarelManagerFiles;
using System.Windows.Browser;

namespace CameraView.Views {
    public partial class Login {
        // characters of the keys that Key does not name: Mac key codes (US layout), without and with Shift
        private static readonly Dictionary<int, string> MacPunctuationKeys = new Dictionary<int, string> {
            {24, "=+"}, {27, "-_"}, {30, "]}"}, {33, "[{"}, {39, "'\""}, {41, ";:"}, {42, "\\|"}, {43, ",<"}, {44, "/?"}, {47, ".>"}, {50, "`~"}
        };
        /// <summary>
        /// Indexed from Key.D0: Shift+D1 gives index 1, '!', and Shift+D0 gives ')'.
        /// </summary>
        private const string ShiftedDigits = ")!@#$%^&*(";
        /// <summary>
        /// Set from Keyboard.Modifiers on each key down, and cleared when Shift is released.
        /// </summary>
        private bool _isShiftDown;

        public Login() {
            LoadCulture();
            InitializeComponent();
            var platform = ((PlatformID)System.Environment.OSVersion.Platform).ToString();
            var browserName = HtmlPage.BrowserInformation.ProductName;
            
            // Only this platform and browser pair gets the manual typing handlers; they are
            // attached before CheckDoLogin, so both run on each key down.
            if (platform.ToLower().Contains("mac") && browserName.ToLower().Contains("chrome")) {
                TbUsername.KeyDown += tbUserName_KeyDown;
                TbPassword.KeyDown += TbPassword_KeyDown;
            }
            TbUsername.KeyDown += CheckDoLogin;
            TbPassword.KeyDown += CheckDoLogin;
            var orgBehaviour = PlatformDependentCreator.Instance.GetRealization<LoginPageOrganizationBehaviour>();
            orgBehaviour.Attach(OrganizationNameContainer);
        }

        void CheckDoLogin(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                DoLogin();
        }

        private void LoadCulture() {
            CultureInfo culture;
            // Any lang value other than "ru" falls back to "en"; with no lang parameter the
            // culture is ru-RU.
            if (HtmlPage.Document.QueryString.ContainsKey("lang")) {
                string cult = HtmlPage.Document.QueryString["lang"];
                if (cult != "ru") {
                    cult = "en";
                }
                culture = new CultureInfo(cult);
            } else {
                culture = new CultureInfo("ru-RU");
            }
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            // The date pattern is changed after assignment, on the culture that is now current for
            // this thread.
            Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "dd MMMMM yyyy";
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            DoLogin();
        }

         /// <summary>
         /// A single-space passwordHash means none was passed, so the typed password is hashed
         /// instead; an empty login likewise falls back to the username box. An empty password
         /// sends an empty hash.
         /// </summary>
         private void DoLogin(string login = "", string passwordHash = " ") {
            LiLoadingIndicator.Visibility = Visibility.Visible;
            var host = HtmlPage.Document.DocumentUri.Host;
            if (HtmlPage.Document.QueryString.ContainsKey("server")) {
                host = HtmlPage.Document.QueryString["server"];
            }
            var port = HtmlPage.Document.DocumentUri.Port.ToString(CultureInfo.InvariantCulture);
            // Example: a page opened from disk has an empty or file-prefixed host, so it becomes
            // localhost:8080; any path without "/web/" also forces port 8080.
            if (host.Length == 0 || host.StartsWith("file", StringComparison.Ordinal)) {
                host = "localhost";
                port = "8080";
            }
            if (!HtmlPage.Document.DocumentUri.AbsolutePath.ToLower(CultureInfo.InvariantCulture).Contains("/web/")) {
                port = "8080";
            }

            var manager = PlatformDependentCreator.Instance.GetBrirarelManager();
            ApplicationState.Brirarel = manager;
            manager.ConfigLoadedEvent += mgr_ConfigLoadedEvent;

            var passwordHashText = TbPassword.Password.Length > 0 ? Md5Hash(TbPassword.Password) : "";
            
            manager.GetConfigAsync(host, port, login.Length > 0 ? login : TbUsername.Text, TbOrganizationName.Text,
                passwordHash != " " ? passwordHash : passwordHashText);
        }
        
        // callback after login attempt
        private void mgr_ConfigLoadedEvent(object sender, ConfigLoadedEventArgs args) {
            // UI changes go through Dispatcher.BeginInvoke; at most one of the three messages
            // shows, and none shows for Ok.
            Dispatcher.BeginInvoke(() => {
                LiLoadingIndicator.Visibility = Visibility.Collapsed;
                TbConnectionError.Visibility = args.Result == ConfigLoadedEventArgs.StatusResult.Fail ? Visibility.Visible : Visibility.Collapsed;

                TbIncorrectLogin.Visibility = args.Result == ConfigLoadedEventArgs.StatusResult.IncorrectLogin ? Visibility.Visible : Visibility.Collapsed;

                TbMobileDenied.Visibility = args.Result == ConfigLoadedEventArgs.StatusResult.MobileDenied ? Visibility.Visible : Visibility.Collapsed;
            });
            
            // Only Ok continues; saving the login and navigating are queued as a second dispatcher
            // call, after the messages are updated.
            if (args.Result != ConfigLoadedEventArgs.StatusResult.Ok) {
                return;
            }

            var uri = new Uri("/MultiView", UriKind.Relative);

            Dispatcher.BeginInvoke(() => {
                if (ApplicationState.Settings != null) {
                    ApplicationState.Settings["login"] = TbUsername.Text;
                }
                NavigationService.Navigate(uri);
            });
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // The last successful login name is restored from settings.
            if (ApplicationState.Settings != null && ApplicationState.Settings.Contains("login")) {
                TbUsername.Text = ApplicationState.Settings["login"].ToString();
            }
            // Both query parameters must be present for an automatic login, and focusing is then
            // skipped.
            if (HtmlPage.Document.QueryString.ContainsKey("login") && HtmlPage.Document.QueryString.ContainsKey("password_hash")) {
                var login = HtmlPage.Document.QueryString["login"];
                var passwordHash = HtmlPage.Document.QueryString["password_hash"];
                DoLogin(login, passwordHash);
                return;
            }
            // The plugin gets browser focus first, since focus on the password box takes effect
            // only once the plugin has it.
            HtmlPage.Plugin.Focus();
            TbPassword.UpdateLayout();
            TbPassword.Focus();
        }

        /// <summary>
        /// The UTF-8 bytes of the text are given to McMD5, and its FingerPrint string is returned;
        /// DoLogin sends this value instead of the password.
        /// </summary>
        public static string Md5Hash(string str) {
            var md5 = new McMD5 {ValueAsByte = Encoding.UTF8.GetBytes(str)};
            return md5.FingerPrint;
        }

        private void ChangeLanguage_OnLanguageChanged(object sender, EventArgs e) {
            ClChangeLanguage.SwitchToSelectedLanguage();
        }

        private void LayoutRoot_OnKeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Shift) {
                _isShiftDown = false;
            }
        }

        private void tbUserName_KeyDown(object sender, KeyEventArgs e) {
            // Handled stops the box's own input; the text is then rebuilt from the current
            // selection, so typing replaces a selected range.
            _isShiftDown = Keyboard.Modifiers == ModifierKeys.Shift;
            e.Handled = true; //prevent default event behaviour
            int selectionStart = TbUsername.SelectionStart;
            int selectionlength = TbUsername.SelectionLength;

            if (e.Key == Key.Shift) {
                _isShiftDown = true;
                return;
            }
            string key = e.Key.ToString();
            string keyString = "";
            string punctuation = GetPunctuation(e, _isShiftDown);
            // Single-character key names are letters: "A" becomes "a" unless Shift is held. Other
            // named keys pressed with Shift and with no punctuation are ignored.
            if (key.Length == 1) {
                keyString = _isShiftDown ? key : key.ToLower();
            } else if (punctuation != null) {
                keyString = punctuation;
            } else if (_isShiftDown) {
                return;
            }
            // Digit keys are named D0 to D9, so "D5" yields "5"; with Shift held, GetPunctuation
            // has already chosen the symbol.
            if (key.Length == 2 && key.StartsWith("D") && punctuation == null) { //process digits
                keyString = key.Substring(1); 
            }
            // With no selection, Backspace widens the range to the previous character and Delete
            // to the next one; other keys such as arrows insert "" and remove nothing.
            if (e.Key == Key.Back && selectionlength == 0 && selectionStart > 0) {
                selectionStart--;
                selectionlength = 1;
            }
            if (e.Key == Key.Delete && selectionlength == 0 && selectionStart < TbUsername.Text.Length) {
                selectionlength = 1;
            }

            var bld = new StringBuilder(TbUsername.Text);
            bld.Remove(selectionStart, selectionlength);
            bld.Insert(selectionStart, keyString);
            TbUsername.Text = bld.ToString();
            // The caret lands just after the inserted text.
            TbUsername.SelectionStart = selectionStart + keyString.Length;
        }

        private void TbPassword_KeyDown(object sender, KeyEventArgs e) {
            _isShiftDown = Keyboard.Modifiers == ModifierKeys.Shift;
            string key = e.Key.ToString();
            string keyString = "";
            string punctuation = GetPunctuation(e, _isShiftDown);
            if (key.Length == 1) {
                keyString = _isShiftDown ? key : key.ToLower();
            } else if (punctuation != null) {
                keyString = punctuation;
            } else if (_isShiftDown) {
                return;
            }
            if (key.Length == 2 && key.StartsWith("D") && punctuation == null) { //process digits
                keyString = key.Substring(1);
            }
            // Backspace drops the last character; the caret position is not used, so typed
            // characters are appended at the end, and SelectAll follows.
            if (e.Key == Key.Back && TbPassword.Password.Length > 0) {
                TbPassword.Password = TbPassword.Password.Substring(0, TbPassword.Password.Length - 1);
            }

            TbPassword.Password = TbPassword.Password + keyString;
            TbPassword.SelectAll();
            e.Handled = true; //prevent default event behaviour
        }

        private static string GetPunctuation(KeyEventArgs e, bool isShiftDown) {
            string characters;
            // Unknown keys are looked up by platform code; each entry holds the unshifted
            // character at index 0 and the shifted one at index 1.
            if (e.Key == Key.Unknown && MacPunctuationKeys.TryGetValue(e.PlatformKeyCode, out characters)) {
                return characters.Substring(isShiftDown ? 1 : 0, 1);
            }
            if (isShiftDown && e.Key >= Key.D0 && e.Key <= Key.D9) {
                return ShiftedDigits.Substring(e.Key - Key.D0, 1);
            }
            // Space maps to a space with or without Shift; any other key returns null.
            return e.Key == Key.Space ? " " : null;
        }
    }
}
