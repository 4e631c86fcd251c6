/*
 * A modal dialog that loads the current ApplicationState values into its controls. On Save it
 * writes them all back and closes with DialogResult true; Cancel closes with false and stores
 * nothing.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CameraView.Views
{
    /// <summary>
    /// Настройки: соотношение сторон, частота кадров, H.264, звук, отладочная информация
    /// </summary>
    public partial class SettingsWindow : ChildWindow
    {
        private static readonly int[] FrameRates = { 1, 2, 5, 10, 15, 25 };

        public SettingsWindow()
        {
            InitializeComponent();
            CbFrameRate.ItemsSource = FrameRates;
            // A stored rate that is not in the list, including 0, is shown as 10.
            CbFrameRate.SelectedItem = FrameRates.Contains(ApplicationState.FrameRate) ? ApplicationState.FrameRate : 10;
            var ratio = ApplicationState.RatioValue.Ratio;
            RbAuto.IsChecked = ratio == ApplicationState.RatioValues.Auto;
            RbFill.IsChecked = ratio == ApplicationState.RatioValues.None;
            RbUniform.IsChecked = ratio == ApplicationState.RatioValues.Uniform;
            CbEnableH264.IsChecked = ApplicationState.EnableH264;
            CbPlaySound.IsChecked = ApplicationState.IsSoundOn;
            CbShowDebugInfo.IsChecked = ApplicationState.ShowDebugInfo;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Fill maps to None and Uniform to Uniform; any other state, including no button
            // checked, saves Auto.
            ApplicationState.SetRatio(RbFill.IsChecked == true
                ? ApplicationState.RatioValues.None
                : RbUniform.IsChecked == true ? ApplicationState.RatioValues.Uniform : ApplicationState.RatioValues.Auto);
            // Each assignment below saves the settings store by itself, and EnableH264 also
            // switches LibState at once.
            ApplicationState.FrameRate = (int)CbFrameRate.SelectedItem;
            ApplicationState.EnableH264 = CbEnableH264.IsChecked == true;
            ApplicationState.IsSoundOn = CbPlaySound.IsChecked == true;
            ApplicationState.ShowDebugInfo = CbShowDebugInfo.IsChecked == true;
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
