/*
 * Draws a UTC time window on the Scale canvas, rebuilt from scratch on every change: green
 * recorded fragments, start and end labels, and an orange current-time marker. The window moves by
 * half its width with the scroll buttons, and it recenters when the current time leaves it. Any
 * part moved past the loaded range raises UpdateBounds for just the new stretch, and the fragments
 * the owner fetches come back through AddFragments. Scale clicks and the play, stop and speed
 * controls raise ArchiveRequested with the current direction, and Live raises LiveRequested.
 * Nothing is drawn until SetBoundTimes gives a non-empty window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CameraView.Brirarel;
using CydaTra;

namespace CameraView.Controls.TimeLine
{
    public class UpdateBoundsEventArgs : EventArgs
    {
        public DateTime FromTime { get; set; }

        public DateTime ToTime { get; set; }
    }

    /// <summary>
    /// Шкала архива: записанные интервалы в видимом окне времени (UTC, подписи в местном времени),
    /// текущее время, воспроизведение назад, вперёд, остановка, скорость и переход к живому видео
    /// </summary>
    public partial class TimeLineControl : UserControl
    {
        private const string TimeFormat = "dd.MM.yyyy HH:mm:ss";
        /// <summary>
        /// Speeds shown in the combo box; a Speed outside this list leaves the box with no
        /// selection.
        /// </summary>
        private static readonly double[] Speeds = { 0.5, 1, 2, 4, 8 };

        /// <summary>
        /// Fragments are only appended, never merged or de-duplicated, until Clear.
        /// </summary>
        private readonly List<ArchiveFragment> _fragments = new List<ArchiveFragment>();
        private DateTime _from;
        private DateTime _to;
        /// <summary>
        /// The range whose fragments were already requested; Shift only widens it.
        /// </summary>
        private DateTime _loadedFrom;
        private DateTime _loadedTo;
        private DateTime _currentTime;
        private double _speed = 1;
        /// <summary>
        /// Set while Speed updates the combo box so Speed_SelectionChanged does not treat it as a
        /// user choice.
        /// </summary>
        private bool _settingSpeed;

        public TimeLineControl()
        {
            InitializeComponent();
            IsForward = true;
            CbSpeed.ItemsSource = Speeds;
            Speed = 1;
        }

        /// <summary>
        /// Пользователь сдвинул шкалу за загруженные границы: нужны интервалы архива за FromTime - ToTime
        /// </summary>
        public event EventHandler<UpdateBoundsEventArgs> UpdateBounds;

        public event EventHandler<ChannelContainer.ArchiveRequestedEventArgs> ArchiveRequested;

        public event EventHandler LiveRequested;

        public bool IsForward { get; set; }

        public bool IsStopped { get; set; }

        public double Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                _settingSpeed = true;
                // The value is boxed so the conditional can yield null when it is not one of the
                // listed speeds.
                CbSpeed.SelectedItem = Speeds.Contains(value) ? (object)value : null;
                _settingSpeed = false;
            }
        }

        public void SetBoundTimes(DateTime from, DateTime to)
        {
            _from = _loadedFrom = from;
            _to = _loadedTo = to;
            Redraw();
        }

        public void SetCurrentTime(DateTime time)
        {
            _currentTime = time;
            TbCurrentTime.Text = time.ToLocalTime().ToString(TimeFormat);
            if (_to > _from && (time < _from || time > _to))
            {
                // Recenters the window on the new time. For example, with a window of 10:00–10:10
                // and a time of 10:20, the midpoint is 10:05, so the shift of 15 min gives
                // 10:15–10:25.
                Shift(time - (_from + new TimeSpan((_to - _from).Ticks / 2)));
            }
            Redraw();
        }

        public void AddFragments(IEnumerable<ArchiveFragment> fragments)
        {
            _fragments.AddRange(fragments);
            Redraw();
        }

        public void Clear()
        {
            _fragments.Clear();
            // Default times make the window empty, so Redraw draws nothing until SetBoundTimes.
            _from = _to = _loadedFrom = _loadedTo = _currentTime = default(DateTime);
            TbCurrentTime.Text = string.Empty;
            IsStopped = false;
            Redraw();
        }

        private void Shift(TimeSpan shift)
        {
            _from += shift;
            _to += shift;
            // Only the newly uncovered stretch is requested. For example, with 10:00–10:10 loaded,
            // a shift of -5 min requests 09:55–10:00.
            if (_from < _loadedFrom)
            {
                OnUpdateBounds(_from, _loadedFrom);
                _loadedFrom = _from;
            }
            if (_to > _loadedTo)
            {
                OnUpdateBounds(_loadedTo, _to);
                _loadedTo = _to;
            }
            Redraw();
        }

        private void OnUpdateBounds(DateTime from, DateTime to)
        {
            EventHandler<UpdateBoundsEventArgs> handler = UpdateBounds;
            if (handler != null)
            {
                handler(this, new UpdateBoundsEventArgs { FromTime = from, ToTime = to });
            }
        }

        private void OnArchiveRequested(DateTime startTime, double speed, bool oneFrameOnly)
        {
            EventHandler<ChannelContainer.ArchiveRequestedEventArgs> handler = ArchiveRequested;
            if (handler != null)
            {
                handler(this, new ChannelContainer.ArchiveRequestedEventArgs
                {
                    StartTime = startTime,
                    Speed = speed,
                    IsForward = IsForward,
                    OneFrameOnly = oneFrameOnly
                });
            }
        }

        private double ToX(DateTime time)
        {
            // Linear map where _from gives 0 and _to gives the canvas width; callers only reach it
            // when _to > _from.
            return (time - _from).Ticks / (double)(_to - _from).Ticks * Scale.ActualWidth;
        }

        private void Redraw()
        {
            Scale.Children.Clear();
            // Needs a laid-out width; Scale_SizeChanged redraws once the width is known.
            if (_to <= _from || Scale.ActualWidth < 1)
            {
                return;
            }
            foreach (var fragment in _fragments.Where(f => f.EndTime >= _from && f.StartTime <= _to))
            {
                // Fragments overlapping the window are clipped to the canvas and kept at least 1
                // px wide so short recordings stay visible.
                double left = Math.Max(0, ToX(fragment.StartTime));
                double right = Math.Min(Scale.ActualWidth, ToX(fragment.EndTime));
                var rectangle = new Rectangle { Width = Math.Max(1, right - left), Height = Scale.ActualHeight, Fill = new SolidColorBrush(Colors.Green) };
                Canvas.SetLeft(rectangle, left);
                Scale.Children.Add(rectangle);
            }
            AddLabel(_from.ToLocalTime().ToString(TimeFormat), 2);
            var toLabel = AddLabel(_to.ToLocalTime().ToString(TimeFormat), 0);
            // Measured so the end label can sit 2 px from the right edge.
            toLabel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Canvas.SetLeft(toLabel, Scale.ActualWidth - toLabel.DesiredSize.Width - 2);
            if (_currentTime >= _from && _currentTime <= _to)
            {
                var marker = new Rectangle { Width = 2, Height = Scale.ActualHeight, Fill = new SolidColorBrush(Colors.Orange) };
                // Centers the 2 px marker on the current time.
                Canvas.SetLeft(marker, ToX(_currentTime) - 1);
                Scale.Children.Add(marker);
            }
        }

        private TextBlock AddLabel(string text, double left)
        {
            var label = new TextBlock { Text = text, FontSize = 9, Foreground = new SolidColorBrush(Colors.LightGray), IsHitTestVisible = false };
            Canvas.SetLeft(label, left);
            Scale.Children.Add(label);
            return label;
        }

        private void Scale_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Redraw();
        }

        private void Scale_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // двойной щелчок по шкале не должен дойти до полноэкранного окна и закрыть его
            e.Handled = true;
            if (_to <= _from)
            {
                return;
            }
            // Maps the click's x to a time. For example, on a 400 px scale over one hour, x = 100
            // gives _from + 15 min.
            var time = _from + new TimeSpan((long)((_to - _from).Ticks * (e.GetPosition(Scale).X / Scale.ActualWidth)));
            SetCurrentTime(time);
            // A click while stopped asks for a single frame; a click during playback continues
            // playing from there.
            OnArchiveRequested(time, Speed, IsStopped);
        }

        private void ScrollBack_Click(object sender, RoutedEventArgs e)
        {
            // Moves back by half the window width, which may request fragments for the newly shown
            // part.
            Shift(new TimeSpan(-(_to - _from).Ticks / 2));
        }

        private void ScrollForward_Click(object sender, RoutedEventArgs e)
        {
            Shift(new TimeSpan((_to - _from).Ticks / 2));
        }

        private void PlayBack_Click(object sender, RoutedEventArgs e)
        {
            IsForward = false;
            IsStopped = false;
            OnArchiveRequested(_currentTime, Speed, false);
        }

        private void PlayForward_Click(object sender, RoutedEventArgs e)
        {
            IsForward = true;
            IsStopped = false;
            OnArchiveRequested(_currentTime, Speed, false);
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            IsStopped = true;
            // Speed 0 means stop.
            OnArchiveRequested(_currentTime, 0, false);
        }

        private void Speed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selections set by the Speed property and a cleared selection.
            if (_settingSpeed || CbSpeed.SelectedItem == null)
            {
                return;
            }
            _speed = (double)CbSpeed.SelectedItem;
            // While stopped, the new speed is only stored and takes effect at the next play.
            if (!IsStopped)
            {
                OnArchiveRequested(_currentTime, Speed, false);
            }
        }

        private void Live_Click(object sender, RoutedEventArgs e)
        {
            EventHandler handler = LiveRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
