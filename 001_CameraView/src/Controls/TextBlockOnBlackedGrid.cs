/*
 * Builds a clickable black panel holding one white localized caption. It serves as the entry that
 * opens the PTZ preset list, and the hand cursor shows that it can be clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CameraView.Controls
{
    /// <summary>
    /// Надпись «Выберите предустановку» на чёрном фоне (открывает список предустановок PTZ)
    /// </summary>
    public class TextBlockOnBlackedGrid : Grid
    {
        public TextBlockOnBlackedGrid()
        {
            Background = new SolidColorBrush(Colors.Black);
            Cursor = Cursors.Hand;
            Children.Add(new TextBlock
            {
                Text = Localization.Localization.SelectPreset,
                Foreground = new SolidColorBrush(Colors.White),
                Margin = new Thickness(4, 2, 4, 2)
            });
        }
    }
}
