/*
 * Shows a gray hint inside the text itself while the box is empty and unfocused. ShowWatermark
 * remembers the real foreground brush, paints gray and puts Watermark into Text. Gaining focus
 * clears the hint and restores the brush, and losing focus with empty Text shows the hint again.
 * Because the hint occupies Text, code reading Text must check DisplayWatermark first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CameraView.Controls
{
    /// <summary>
    /// Поле ввода, которое без текста и без фокуса показывает подсказку Watermark (серым, в самом тексте)
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(string), typeof(WatermarkTextBox), new PropertyMetadata(string.Empty, OnWatermarkChanged));

        private static readonly Brush WatermarkBrush = new SolidColorBrush(Colors.Gray);

        private Brush _textBrush;
        private bool _focused;

        public WatermarkTextBox()
        {
            Loaded += (sender, args) =>
            {
                // This is skipped when focus arrived before Loaded, so a box the user is already
                // in is not filled with the hint.
                if (string.IsNullOrEmpty(Text) && !_focused)
                {
                    ShowWatermark();
                }
            };
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Показывается ли сейчас подсказка вместо текста
        /// </summary>
        public bool DisplayWatermark { get; private set; }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (WatermarkTextBox)d;
            // The hint is refreshed only while it is on screen; otherwise real text would be
            // replaced by the new hint.
            if (textBox.DisplayWatermark)
            {
                textBox.ShowWatermark();
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            _focused = true;
            if (DisplayWatermark)
            {
                DisplayWatermark = false;
                Foreground = _textBrush;
                Text = string.Empty;
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            _focused = false;
            if (string.IsNullOrEmpty(Text))
            {
                ShowWatermark();
            }
        }

        private void ShowWatermark()
        {
            // The brush is saved only on the first switch, so a repeated call does not store the
            // gray hint brush as the text color.
            if (!DisplayWatermark)
            {
                _textBrush = Foreground;
            }
            DisplayWatermark = true;
            Foreground = WatermarkBrush;
            Text = Watermark;
        }
    }
}
