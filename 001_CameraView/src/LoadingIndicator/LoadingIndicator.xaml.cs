using System.Windows.Controls;

namespace CameraView.LoadingIndicator
{
    /// <summary>
    /// Индикатор ожидания ответа сервера
    /// </summary>
    public partial class LoadingIndicator : UserControl
    {
        public LoadingIndicator()
        {
            InitializeComponent();
        }
    }
}
