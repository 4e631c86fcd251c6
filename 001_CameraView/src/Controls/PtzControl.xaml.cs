/*
 * Lays out the PTZ (pan/tilt/zoom) panel for one camera: each press on a direction, zoom, focus,
 * home or preset element is forwarded to a PtzRequester, and the panel shows only the buttons that
 * requester reports as supported. SetPtzRequester must be called before any handler runs, since
 * every handler uses _ptzRequester without a null check. Capabilities may arrive later than the
 * requester does, so SetPtzCaps runs once immediately and again from the GotPtzCaps event on the
 * UI dispatcher. The presets popup is closed by clicks anywhere on the root visual, using handlers
 * that are attached only while it is open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using Gardalor;
using CydaTra.PTZ;

namespace CameraView.Controls
{
    /// <summary>
    /// PTZ-контрол камеры
    /// </summary>
    public partial class PtzControl
    {
        /// <summary>
        /// Реквестер контроллера PTZ
        /// </summary>
        private PtzRequester _ptzRequester;

        public PtzControl()
        {
            InitializeComponent();
            // A freshly created instance has nothing attached yet, and removing a handler that is
            // not attached does nothing, so these lines change no state; both root events are
            // detached here and wherever the popup closes.
            Application.Current.RootVisual.MouseLeftButtonDown -= RootVisualOnMouseLeftButtonDown;
            Application.Current.RootVisual.MouseRightButtonDown -= RootVisualOnMouseLeftButtonDown;
        }

        /// <summary>
        /// Событие нажатия кнопки мыши на заднем фоне окна
        /// </summary>
        private void RootVisualOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a sender of a different type than TbPresets closes the popup, so the same click
            // that opened it does not close it again. Any other click closes it and removes both
            // root handlers, so clicks after that are not caught.
            if (sender.GetType() != TbPresets.GetType()) //для случая контекстного меню
            {
                PresetsPopUp.IsOpen = false;
                Application.Current.RootVisual.MouseLeftButtonDown -= RootVisualOnMouseLeftButtonDown;
                Application.Current.RootVisual.MouseRightButtonDown -= RootVisualOnMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Назначение реквестера
        /// </summary>
        /// <param name="ptzRequester">Реквестер контроллера PTZ</param>
        public void SetPtzRequester(PtzRequester ptzRequester)
        {
            _ptzRequester = ptzRequester;
            _ptzRequester.GotPtzCaps += _ptzRequester_GotPtzCaps;
            // Applies the capabilities right away in case they are already known; if they are
            // still null, the subscription above stays active and applies them when they arrive.
            SetPtzCaps();
        }

        /// <summary>
        /// Событие получения PTZ-возможностей
        /// </summary>
        private void _ptzRequester_GotPtzCaps(object sender, System.EventArgs e)
        {
            // Unsubscribes first so the event is handled only once; BeginInvoke queues SetPtzCaps
            // onto the UI thread, because the controls it changes may only be touched there.
            _ptzRequester.GotPtzCaps -= _ptzRequester_GotPtzCaps;
            Dispatcher.BeginInvoke(SetPtzCaps);
        }

        /// <summary>
        /// Установка возможностей PTZ
        /// </summary>
        private void SetPtzCaps()
        {
            // With no capabilities the whole panel is hidden and the GotPtzCaps subscription is
            // kept, so a later arrival can still show it.
            if (_ptzRequester.PtzCapabilities == null)
            {
                GrControl.Visibility = Visibility.Collapsed;
                return;
            }
            // Capabilities are now known, so later GotPtzCaps events no longer redraw the panel.
            _ptzRequester.GotPtzCaps -= _ptzRequester_GotPtzCaps;
            PtzCapabilities ptzCapabilities = _ptzRequester.PtzCapabilities;
            GrControl.Visibility = Visibility.Visible;
            ZoomBorder.Visibility = ptzCapabilities.ZoomSupports ? Visibility.Visible : Visibility.Collapsed;
            FocusBorder.Visibility = ptzCapabilities.ManualFocusSupports || ptzCapabilities.AutoFocusSupports ? Visibility.Visible : Visibility.Collapsed;
            BAutoFocus.Visibility = ptzCapabilities.AutoFocusSupports ? Visibility.Visible : Visibility.Collapsed;
            // A direction arrow is shown if the camera can move that way either in steps or
            // continuously; for example, Left in the step flags alone is enough to show ImgLeft.
            ImgLeft.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.Left) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.Left) ? Visibility.Visible : Visibility.Collapsed;
            ImgTop.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.Top) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.Top) ? Visibility.Visible : Visibility.Collapsed;
            ImgRight.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.Right) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.Right) ? Visibility.Visible : Visibility.Collapsed;
            ImgBottom.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.Bottom) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.Bottom) ? Visibility.Visible : Visibility.Collapsed;
            ImgLeftTop.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.LeftTop) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.LeftTop) ? Visibility.Visible : Visibility.Collapsed;
            ImgRightTop.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.RightTop) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.RightTop) ? Visibility.Visible : Visibility.Collapsed;
            ImgRightBottom.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.RightBottom) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.RightBottom) ? Visibility.Visible : Visibility.Collapsed;
            ImgLeftBottom.Visibility = ptzCapabilities.SupportedStepMoveDirections.HasFlag(PanTiltDirection.LeftBottom) || ptzCapabilities.SupportedContiniousMoveDirections.HasFlag(PanTiltDirection.LeftBottom) ? Visibility.Visible : Visibility.Collapsed;
            // The stylus cursor marks that clicking on the picture can point the camera at a spot,
            // which is handled through MoveTo.
            Cursor = ptzCapabilities.MoveToSupports ? Cursors.Stylus : Cursors.Arrow;
        }

        /// <summary>
        /// Отпускание левой над кнопками PTZ: не доходит до картинки, щелчок по которой поворачивает камеру к точке
        /// </summary>
        private void GrControl_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the release as handled stops it from reaching the picture underneath, which
            // would otherwise turn the camera to the clicked point.
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Вверх"
        /// </summary>
        private void UpElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Move takes the vertical part first and the horizontal part second: up is (10, 0),
            // down (-10, 0), left (0, -10), right (0, 10), and the diagonals further down combine
            // the two, such as left-top (10, -10).
            _ptzRequester.Move(10, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Вниз"
        /// </summary>
        private void DownElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(-10, 0);
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Влево"
        /// </summary>
        private void LeftElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(0, -10);
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Вправо"
        /// </summary>
        private void RightElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(0, 10);
            e.Handled = true;
        }

        /// <summary>
        /// Событие выхода из объекта схемы
        /// </summary>
        private void UIElement_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving an element is the only place in this control that calls Stop, so a move,
            // zoom or focus change begun on press goes on until the pointer leaves that element.
            _ptzRequester.Stop();
            var border = sender as Border;
            if (border == null) return;
            // Undoes the highlight from UIElement_OnMouseEnter: transparent fill and the
            // OrangeRedBrush border taken from this control's resources.
            border.Background = new SolidColorBrush(Colors.Transparent);
            border.BorderBrush = Resources["OrangeRedBrush"] as SolidColorBrush;
        }

        /// <summary>
        /// Изменение зума в большую сторону
        /// </summary>
        private void ZoomIn_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Zoom and StartChangeFocus take only the sign of the direction: 1 for in, -1 for out.
            _ptzRequester.Zoom(1);
            e.Handled = true;
        }

        /// <summary>
        /// Изменение зума в меньшую сторону
        /// </summary>
        private void ZoomOut_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Zoom(-1);
            e.Handled = true;
        }

        /// <summary>
        /// Изменение фокуса в большую сторону
        /// </summary>
        private void FocusIn_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.StartChangeFocus(1);
            e.Handled = true;
        }

        /// <summary>
        /// Изменение фокуса в меньшую сторону
        /// </summary>
        private void FocusOut_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.StartChangeFocus(-1);
            e.Handled = true;
        }

        /// <summary>
        /// Автоматическая установка фокуса
        /// </summary>
        private void AutoFocus_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.SetAutoFocus();
            e.Handled = true;
        }

        /// <summary>
        /// Событие при попадании курсора на объект схемы
        /// </summary>
        private void UIElement_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var border = sender as Border;
            if (border == null) return;
            border.BorderBrush = ButtonBrush;
            border.Background = ButtonBrush;
        }
        private void TransparentElement_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var border = sender as Border;
            if (border == null) return;
            // Unlike UIElement_OnMouseEnter, only the fill is changed and the border keeps its
            // brush.
            border.Background = ButtonBrush;
        }

        /// <summary>
        /// Переход в домашнее PTZ-положение
        /// </summary>
        private void HomeButton_Click(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.GoHome();
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Влево-вверх"
        /// </summary>
        private void ImgLeftTop_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(10, -10);
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Влево-вниз"
        /// </summary>
        private void ImgLeftBottom_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(-10, -10);
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Вправо-вниз"
        /// </summary>
        private void ImgRightBottom_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(-10, 10);
            e.Handled = true;
        }

        /// <summary>
        /// Нажатие левой объекта схемы "Вправо-вверх"
        /// </summary>
        private void ImgRightTop_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptzRequester.Move(10, 10);
            e.Handled = true;
        }

        /// <summary>
        /// Выбор в текстбоксе пресетов показать попап с их списоком
        /// </summary>
        private void Presets_TextBox_Click(object sender, MouseButtonEventArgs e)
        {
            // Each preset is taken as 20 pixels tall; with 5 presets the list is 100 high, and
            // with a MaxHeight of 150 the offset is -100, so the popup opens above the text box.
            // With 12 presets (240) the height is capped at MaxHeight.
            int heightOfItem = _ptzRequester.Presets.Length * 20;
            double verticalOffset = -(heightOfItem < LbPresets.MaxHeight ? heightOfItem : LbPresets.MaxHeight);
            ShowPresetsPopup(verticalOffset, PresetsPopUp.HorizontalOffset);
            e.Handled = true;
        }

        /// <summary>
        /// Показ пупапа
        /// </summary>
        /// <param name="verticalOffset">Вертикальный офсет попапа</param>
        /// <param name="horizontalOffset">Горизонтальный офсет попапа</param>
        private void ShowPresetsPopup(double verticalOffset, double horizontalOffset)
        {
            // The root handlers are attached only while the popup is open, so a click anywhere
            // else closes it.
            Application.Current.RootVisual.MouseLeftButtonDown += RootVisualOnMouseLeftButtonDown;
            Application.Current.RootVisual.MouseRightButtonDown += RootVisualOnMouseLeftButtonDown;
            LbPresets.ItemsSource = _ptzRequester.Presets;
            PresetsPopUp.VerticalOffset = verticalOffset;
            PresetsPopUp.HorizontalOffset = horizontalOffset;
            // Clearing the selection lets the same preset be picked again and still raise
            // SelectionChanged; the SelectionChanged raised by this reset has no selected item and
            // is ignored in LbPresets_OnSelectionChanged.
            LbPresets.SelectedIndex = -1;
            PresetsPopUp.IsOpen = true;
        }

        /// <summary>
        /// Изменение выбора в листбоксе
        /// </summary>
        private void LbPresets_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object selectedPreset = LbPresets.SelectedItem;
            // Returns when there is no selection, which is the case raised by resetting
            // SelectedIndex to -1 before the popup opens.
            if (selectedPreset == null) return;
            // The preset number sent to the camera is the zero-based position of the item in the
            // list, which matches the order of _ptzRequester.Presets.
            int presetNumber = LbPresets.Items.IndexOf(selectedPreset);
            _ptzRequester.GoToPreset(presetNumber);
            PresetsPopUp.IsOpen = false;
            Application.Current.RootVisual.MouseLeftButtonDown -= RootVisualOnMouseLeftButtonDown;
            Application.Current.RootVisual.MouseRightButtonDown -= RootVisualOnMouseLeftButtonDown;
        }

        /// <summary>
        /// Показ пупапа из контекстного меню
        /// </summary>
        public void ShowPresetsPopup(MouseEventArgs mouseButtonEventArgs)
        {
            int heightOfItem = _ptzRequester.Presets.Length * 20;
            double height = heightOfItem < LbPresets.MaxHeight ? heightOfItem : LbPresets.MaxHeight;
            // Places the popup's bottom 40 pixels above the cursor: a cursor at Y = 300 in
            // GrControl with a list height of 100 gives an offset of 300 - 100 - 40 = 160.
            double verticalOffset = mouseButtonEventArgs.GetPosition(GrControl).Y - height - 40;
            // The horizontal position is measured against PresetsGrid rather than GrControl, so
            // the popup lines up with the cursor inside the presets area.
            double horizontalOffset = mouseButtonEventArgs.GetPosition(PresetsGrid).X;
            ShowPresetsPopup(verticalOffset, horizontalOffset);
        }

        /// <summary>
        /// Метод перехода в указанную точку 
        /// </summary>
        /// <param name="pX">Координата Х</param>
        /// <param name="pY">Координата Y</param>
        public void MoveTo(double pX, double pY)
        {
            // Forwards the point to the requester unchanged; this is the click-to-point movement
            // that the stylus cursor indicates.
            _ptzRequester.MoveTo(pX, pY);
        }
    }
}
