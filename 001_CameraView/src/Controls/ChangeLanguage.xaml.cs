/*
 * Lets the user flip the page language between Russian and English. A click on the link only
 * raises LanguageChanged, and the reload happens when a listener calls SwitchToSelectedLanguage.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace CameraView.Controls
{
    /// <summary>
    /// Переключение языка между русским и английским
    /// </summary>
    public partial class ChangeLanguage : UserControl
    {
        public ChangeLanguage()
        {
            InitializeComponent();
        }

        public event EventHandler LanguageChanged;

        private void HbChangeLanguage_Click(object sender, RoutedEventArgs e)
        {
            EventHandler handler = LanguageChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Перезагружает страницу с другим языком в параметре lang, который читает Login.LoadCulture
        /// </summary>
        public void SwitchToSelectedLanguage()
        {
            // Only Russian is treated specially: under "ru" the target is "en", and under any
            // other culture it is "ru".
            string lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? "en" : "ru";
            // Keeps every query parameter except lang, URL-encodes the values but not the keys,
            // and appends the new lang; for a=1&lang=ru under Russian this gives a=1&lang=en.
            var query = HtmlPage.Document.QueryString
                .Where(p => p.Key != "lang")
                .Select(p => p.Key + "=" + HttpUtility.UrlEncode(p.Value))
                .Concat(new[] { "lang=" + lang });
            var uri = new UriBuilder(HtmlPage.Document.DocumentUri) { Query = string.Join("&", query.ToArray()) };
            HtmlPage.Window.Navigate(uri.Uri);
        }
    }
}
