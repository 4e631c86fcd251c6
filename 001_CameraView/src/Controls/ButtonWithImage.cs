using System.Windows.Controls;

namespace CameraView.Controls
{
    /// <summary>
    /// Кнопка панели окна выбора каналов; содержимое и подсказка задаются в XAML
    /// </summary>
    public class ButtonWithImage : Button
    {
    }
}
