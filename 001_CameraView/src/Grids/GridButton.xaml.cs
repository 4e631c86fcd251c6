/*
 * A clickable WPF Grid that stands for one layout type from GridTypes. When loaded it shows that
 * type's image and puts the type's description in its tooltip. Mouse enter and leave swap between
 * the highlighted "_a" image and the plain one, and a left mouse press raises GridSelected with
 * the type. Both the image names and the description text come from GridTypesHelper, keyed by the
 * type passed to the constructor.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

#endregion

namespace CameraView.Grids
{
    public partial class GridButton : Grid
    {
        /// <summary>
        /// Set once in the constructor and read by every handler to pick the image, the tooltip
        /// text and the value sent with GridSelected.
        /// </summary>
        private readonly GridTypes _gridType;

        public event EventHandler<GridSelectedEventArgs> GridSelected;

        public GridButton(GridTypes gridType)
        {
            InitializeComponent();
            _gridType = gridType;
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            var imageUri = GridTypesHelper.ImageName(_gridType);
            // The hover image uses the plain image name plus "_a"; both are resources in the
            // CameraView assembly.
            Image.Source = new BitmapImage(new Uri("/CameraView;component/Images/Grids/" + imageUri + "_a.png",
                                                   UriKind.Relative));
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            var imageUri = GridTypesHelper.ImageName(_gridType);
            Image.Source = new BitmapImage(new Uri("/CameraView;component/Images/Grids/" + imageUri + ".png",
                                                   UriKind.Relative));
        }

        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            var imageUri = GridTypesHelper.ImageName(_gridType);
            Image.Source = new BitmapImage(new Uri("/CameraView;component/Images/Grids/" + imageUri + ".png",
                                                   UriKind.Relative));
            Tooltip.Content = GridTypesHelper.TypeDescription(_gridType);
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing is raised when no handler is attached.
            if (GridSelected != null)
            {
                GridSelected(this, new GridSelectedEventArgs {GridType = _gridType});
            }
        }
    }



    /// <summary>
    /// Event data for GridSelected, carrying the layout type of the button that was pressed.
    /// </summary>
    public class GridSelectedEventArgs : EventArgs
    {
        public GridTypes GridType;
    }
}
