using System.Windows.Controls;

namespace CameraView
{
    /// <summary>
    /// Корневая страница: рамка навигации между /Login и /MultiView
    /// </summary>
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
