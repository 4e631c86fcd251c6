/*
 * A page that shows a grid of channel cells. On first load it sends the user to /Login unless
 * ApplicationState.Brirarel has a server config, then creates one ChannelContainerManager and
 * builds the grid. BuildGrid recreates every cell from the configured grid type, fills cells by
 * their number from the saved channel map and passes the cells to the manager. Choosing a grid or
 * channels saves the config and rebuilds the grid, and settings changes re-request the shown
 * channels. Opening full screen or archive pauses all cells and shows the FullScreen control over
 * the grid; closing it restarts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CameraView.Brirarel;
using CameraView.Controls.ChannelSelection;
using CameraView.Grids;

namespace CameraView.Views
{
    /// <summary>
    /// Страница сетки каналов: панель команд, ячейки по типу сетки, полноэкранный просмотр поверх сетки
    /// </summary>
    public partial class MultiView : Page
    {
        /// <summary>
        /// Cells of the current grid in creation order, which is row by row, skipping positions
        /// covered by a spanned cell.
        /// </summary>
        private readonly List<ChannelContainer> _cells = new List<ChannelContainer>();
        private ChannelContainerManager _manager;

        public MultiView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This page always reads and saves Grid1Config.
        /// </summary>
        private static ApplicationState.GridConfig Config
        {
            get { return ApplicationState.Grid1Config; }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (ApplicationState.Brirarel == null || ApplicationState.Brirarel.ServerConfig == null)
            {
                NavigationService.Navigate(new Uri("/Login", UriKind.Relative));
                return;
            }
            // A repeated Loaded keeps the existing grid and does not subscribe twice.
            if (_manager != null)
            {
                return;
            }
            ApplicationState.NavigationService = NavigationService;
            _manager = new ChannelContainerManager { FullScreenRequested = Cell_FullScreenRequested };
            FullScreen.ExitFullscreen += FullScreen_ExitFullscreen;
            BuildGrid();
        }

        /// <summary>
        /// Раскладывает ячейки по типу сетки (строки, столбцы, объединённые ячейки) и ставит в них каналы по номерам ячеек
        /// </summary>
        private void BuildGrid()
        {
            // Timers of the old cells are stopped before the cells are removed.
            _manager.ClearAndStopTimers();
            _cells.Clear();
            ChannelsGrid.Children.Clear();
            ChannelsGrid.RowDefinitions.Clear();
            ChannelsGrid.ColumnDefinitions.Clear();

            GridTypes gridType = Config.GridType;
            int columns = GridTypesHelper.GetColumns(gridType);
            int rows = GridTypesHelper.GetRows(gridType);
            int span = GridTypesHelper.GetSpan(gridType);
            int[] spannedCells = GridTypesHelper.GetSpannedCells(gridType);
            int capacity = GridTypesHelper.TypeCapacity(gridType);
            for (int r = 0; r < rows; r++)
            {
                ChannelsGrid.RowDefinitions.Add(new RowDefinition());
            }
            for (int c = 0; c < columns; c++)
            {
                ChannelsGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // Marks positions already taken by a spanned cell.
            var covered = new bool[rows, columns];
            Dictionary<int, Guid> channels = Config.GridsChannels[gridType];
            // Walks positions row by row and stops at capacity. For example, in a 3x3 grid where
            // index 0 is spanned with span 1, that cell covers (0,0)–(1,1), indexes 1, 3 and 4 are
            // skipped, and cells are created at 0, 2, 5, 6, 7 and 8.
            for (int index = 0; index < rows * columns && _cells.Count < capacity; index++)
            {
                int row = index / columns, column = index % columns;
                if (covered[row, column])
                {
                    continue;
                }
                var cell = new ChannelContainer();
                Grid.SetRow(cell, row);
                Grid.SetColumn(cell, column);
                if (spannedCells.Contains(index))
                {
                    // A spanned cell covers span + 1 rows and columns; the loops stop at the
                    // grid's edges.
                    Grid.SetRowSpan(cell, span + 1);
                    Grid.SetColumnSpan(cell, span + 1);
                    for (int r = row; r <= row + span && r < rows; r++)
                    {
                        for (int c = column; c <= column + span && c < columns; c++)
                        {
                            covered[r, c] = true;
                        }
                    }
                }
                ChannelsGrid.Children.Add(cell);
                _cells.Add(cell);

                Guid channelId;
                // A missing map entry, or a channel no longer in AvailableChannels (FirstOrDefault
                // gives null), leaves the cell empty.
                if (channels.TryGetValue(GridTypesHelper.GetNumber(gridType, cell), out channelId))
                {
                    cell.Description = ApplicationState.Brirarel.ServerConfig.AvailableChannels.FirstOrDefault(ch => ch.Id == channelId);
                }
                // Assigned rather than added, so each cell has exactly one handler of each kind.
                cell.FullScreenRequested = Cell_FullScreenRequested;
                cell.ArchiveRequested = Cell_ArchiveRequested;
                cell.MouseLeftButtonDown += Cell_MouseLeftButtonDown;
            }
            // The cells are registered with the manager only once all of them exist.
            _manager.AddCameras(_cells.ToArray());
            // ячейки запущены до разметки: их размеры - после неё
            _manager.UpdateChannelsWithDelay();
        }

        private void Page_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_manager != null)
            {
                // A page resize changes cell sizes, so the channels are re-requested after a
                // delay.
                _manager.UpdateChannelsWithDelay();
            }
        }

        private void CommandButtons_GridSelected(object sender, GridSelectedEventArgs args)
        {
            // каналы переходят в новую сетку по номерам ячеек
            Dictionary<int, Guid> oldChannels = Config.GridsChannels[Config.GridType];
            Dictionary<int, Guid> newChannels = Config.GridsChannels[args.GridType];
            int capacity = GridTypesHelper.TypeCapacity(args.GridType);
            // Only numbers below the new capacity are copied. Entries already in the new map keep
            // their values unless overwritten; for example, going to a 4-cell grid copies cells
            // 0–3.
            foreach (var pair in oldChannels.Where(p => p.Key < capacity).ToList())
            {
                newChannels[pair.Key] = pair.Value;
            }
            // The config is saved before the rebuild so the new layout persists.
            Config.GridType = args.GridType;
            ApplicationState.SaveGridConfig();
            BuildGrid();
        }

        private void CommandButtons_SelectChannelsRequested(object sender, EventArgs e)
        {
            // The window opens with the current channels, in cell-number order.
            var current = Config.GridsChannels[Config.GridType].OrderBy(p => p.Key).Select(p => p.Value).ToList();
            var window = new SelectMultiChannelWindow(current);
            window.Closed += (o, args) =>
            {
                if (window.DialogResult != true)
                {
                    return;
                }
                List<Guid> selected = window.GetSelectedChannels();
                if (window.IsAutoSelectGridEnabled() && selected.Count > 0)
                {
                    // The grid type is chosen from the selection count before filling, so the
                    // capacity check below uses the new type.
                    Config.GridType = GridTypesHelper.GetGridTypeByChannelNum(selected.Count);
                }
                Dictionary<int, Guid> channels = Config.GridsChannels[Config.GridType];
                // The map is refilled from cell 0; channels beyond the grid's capacity are
                // dropped.
                channels.Clear();
                for (int i = 0; i < selected.Count && i < GridTypesHelper.TypeCapacity(Config.GridType); i++)
                {
                    channels[i] = selected[i];
                }
                ApplicationState.SaveGridConfig();
                BuildGrid();
            };
            window.Show();
        }

        private void CommandButtons_SettingsClicked(object sender, EventArgs e)
        {
            var window = new SettingsWindow();
            window.Closed += (o, args) =>
            {
                if (window.DialogResult != true)
                {
                    return;
                }
                // новая частота кадров и выбор H.264 - с новыми запросами каналов
                foreach (var cell in _cells.Where(c => c.Description != null))
                {
                    // The new frame rate is applied to every occupied cell, then a single delayed
                    // update re-requests them.
                    ApplicationState.Brirarel.GetFrameChannel(cell.Description.Id).UpdateFps(ApplicationState.FrameRate);
                }
                ApplicationState.Brirarel.UpdateCamerasWithDelay();
            };
            window.Show();
        }

        private void Cell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click opens the cell in full screen.
            if (e.ClickCount == 2)
            {
                ShowFullScreen(sender as ChannelContainer);
            }
        }

        private void Cell_FullScreenRequested(object sender, EventArgs e)
        {
            ShowFullScreen(sender as ChannelContainer);
        }

        private void ShowFullScreen(ChannelContainer cell)
        {
            // Ignores empty cells, and requests made while full screen is already open.
            if (cell == null || cell.Description == null || FullScreen.Visibility == Visibility.Visible)
            {
                return;
            }
            _manager.PauseAllCameras();
            FullScreen.StartVideo(cell);
            FullScreen.Show();
        }

        private void Cell_ArchiveRequested(object sender, ChannelContainer.ArchiveRequestedEventArgs args)
        {
            var cell = sender as ChannelContainer;
            // Stop requests are ignored here; the cell itself schedules the camera update for
            // them.
            if (cell == null || cell.Description == null || args == null || args.Speed == 0)
            {
                return;
            }
            _manager.PauseAllCameras();
            FullScreen.StartArchiveFromMultiPicture(cell, args.StartTime, args.Speed, args.IsForward);
            FullScreen.Visibility = Visibility.Visible;
        }

        private void FullScreen_ExitFullscreen(object sender, EventArgs e)
        {
            // Cells paused when full screen opened are started again.
            _manager.RestartAllCameras();
        }
    }
}
