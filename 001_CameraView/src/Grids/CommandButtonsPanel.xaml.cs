/*
 * Top bar of the camera view: once loaded it adds one GridButton per grid type allowed by default
 * and re-raises their selections as its own GridSelected event. It raises SettingsClicked and
 * SelectChannelsRequested for its host to handle. On log out it sends the browser to index.html
 * and keeps any lang query value. A clock is refreshed by a DispatcherTimer started in the
 * constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Windows.Interactivity;
using System.Windows.Threading;
using CameraView.LoginPageBehaviours;
using CydaTra.Utils;

namespace CameraView.Grids
{
    public partial class CommandButtonsPanel : UserControl
    {
        public CommandButtonsPanel()
        {
            InitializeComponent();
            // The clock starts at construction, before Loaded, and DispatcherTimer ticks on the UI
            // thread, so TbTime can be set directly.
            StartTimer();
        }

        /// <summary>
        /// Adds a button for each grid type allowed by default
        /// </summary>
        private void LoadGridButtons()
        {
            var list = GridTypesHelper.GridTypesAllowedByDefault;
            foreach (GridTypes name in list)
            {
                var btn = new GridButton(name);
                GridButtons.Children.Add(btn);

                // Each button's selection goes out with this panel as sender and the button's own
                // args.
                btn.GridSelected += GridButton_GridSelected;
            }
        }

        #region Events

        public event EventHandler<GridSelectedEventArgs> GridSelected;
        private void GridButton_GridSelected(object sender, GridSelectedEventArgs args)
        {
            // With no subscribers the selection is dropped.
            if (GridSelected != null)
                GridSelected(this, args);
        }

        private void LogOutButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var href = "";
            // For a page opened with ?lang=de the target becomes index.html?lang=de; without the
            // key it is plain index.html.
            if(HtmlPage.Document.QueryString.ContainsKey("lang"))
            {
                href = "?lang="+HtmlPage.Document.QueryString["lang"];
            }
            var uri = new Uri("index.html"+href, UriKind.Relative);

            // A failed navigation is only logged, so the user stays on the page.
            try
            {
                HtmlPage.Window.Navigate(uri);
            }
            catch (Exception exception)
            {
                SLogger.LogException(exception);
            }
        }

        public event EventHandler SettingsClicked;
        private void SettingsButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SettingsClicked != null)
                SettingsClicked(this, new EventArgs());
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Grid buttons are built on Loaded rather than in the constructor.
            LoadGridButtons();
        }

        #endregion

        /// <summary>
        /// Timer for current time at UI
        /// </summary>
        void StartTimer()
        {
            DispatcherTimer digitalClockUpdate = new System.Windows.Threading.DispatcherTimer();
            // Ticking every 300 ms keeps the displayed seconds within about a third of a second of
            // the real clock.
            digitalClockUpdate.Interval = new TimeSpan(0, 0, 0, 0, 300);
            digitalClockUpdate.Tick += new EventHandler(DigitalClockUpdate_Tick);
            digitalClockUpdate.Start();
        }
        public void DigitalClockUpdate_Tick(Object o, EventArgs sender)
        {
            // "H:mm:ss" gives 24-hour time with no leading zero on the hour, e.g. 9:05:07 or
            // 21:05:07.
            TbTime.Text = DateTime.Now.ToString("H:mm:ss");
        }

        public event EventHandler SelectChannelsRequested;
        protected virtual void OnSelectChannelsRequested()
        {
            // Copying to a local before the null check keeps a handler removed in between from
            // causing a null call.
            EventHandler handler = SelectChannelsRequested;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void SelectChannels_OnClick(object sender, RoutedEventArgs e)
        {
            OnSelectChannelsRequested();
        }
    }
}
