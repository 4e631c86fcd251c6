/*
 * A dialog for picking one channel from a tree built recursively from the server configuration's
 * root object, with a live preview of the channel currently selected. Loading the tree fills a map
 * from each channel tree item to its channel description, and that map drives expand-all,
 * collapse-all, search filtering and preview switching. Selecting a channel item detaches the
 * preview from the previous channel's frame channel, stores the new id and rebinds the preview
 * through the manager. Enter on a channel, a quick second click or OK closes the dialog with true,
 * and closing clears the manager's timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CameraView.Brirarel;
using CydaTra.ConfigObjects;
using CheckBox = System.Windows.Controls.CheckBox;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;

namespace CameraView.Controls.ChannelSelection
{
  public partial class SelectChannelWindow : ChildWindow
  {
    /// <summary>
    /// Holds the id passed to the constructor until a channel item is selected, then the id of that
    /// item's channel.
    /// </summary>
    public Guid SelectedChannelId { get { return _selectedChannelId; } }

    protected readonly ChannelContainerManager CameraManager = new ChannelContainerManager();

    /// <summary>
    /// Only channel items become keys, so the expand, collapse and search code reaches security
    /// object items only as ancestors of channel items.
    /// </summary>
    private readonly Dictionary<TreeViewItem, ChannelDescription> _tvItemToGuid =
                new Dictionary<TreeViewItem, ChannelDescription>();
    private readonly Uri _cameraImageUri = new Uri("/CameraView;component/Images/OtherIcons/camera.png",
                                                   UriKind.Relative);
    private readonly Uri _secObjectImageUri = new Uri("/CameraView;component/Images/OtherIcons/building.png",
                                                      UriKind.Relative);
    private Guid _selectedChannelId;
    /// <summary>
    /// Tick count of the last left button release on any channel item, used to detect a double
    /// click.
    /// </summary>
    private int _lastClickTickCount;

    protected SelectChannelWindow()
    {
      InitializeComponent();

      CcPreview.PreviewMode = true;
      CcPreview.StopAnimation();

      // Registering the preview here means ChangeChannel and ClearAndStopTimers later act on it.
      CameraManager.AddCamera(CcPreview);

      Closing += SelectChannelWindow_OnClosing;
      OkButton.Click += OKButton_Click;
      CancelButton.Click += CancelButton_Click;

      ExpandAllButton.Click += ExpandAllButton_Click;
      CollapseAllButton.Click += CollapseAllButton_Click;
      SearchTextBox.TextChanged += TextBox_OnTextChanged;
    }

    private void CollapseAllButton_Click(object sender, EventArgs e)
    {
      CollapseAll();
    }

    /// <summary>
    /// Folds the ancestors of every channel item; a security object item with no channel anywhere
    /// below it is not reached.
    /// </summary>
    protected void CollapseAll()
    {
      foreach (var treeViewItem in _tvItemToGuid.Keys)
      {
        CollapseTreeItem(treeViewItem);
      }
    }

    private void ExpandAllButton_Click(object sender, EventArgs e)
    {
      ExpandAll();
    }

    protected void ExpandAll()
    {
      foreach (var treeViewItem in _tvItemToGuid.Keys)
      {
        ExpandTreeItem(treeViewItem);
      }
    }

    public SelectChannelWindow(Guid channelId)
      : this()
    {
      // Must be set before the tree loads, because SetChannelChildItem compares each channel
      // against it while the items are built.
      _selectedChannelId = channelId;
      LoadChannelsTreeView();
      TvRoot.MaxHeight = 300;
      TvRoot.MinHeight = 300;
    }

    protected void LoadChannelsTreeView()
    {
      var xmlSecObjectInfo = ApplicationState.Brirarel.ServerConfig.RootSecObject;
      AddTreeViewItem(xmlSecObjectInfo, TvRoot);
      TvRoot.Focus();
    }

    /// <summary>
    /// Recursive: a header is set only for headered controls, so the TreeView itself gets none, and
    /// within each node child objects are added before channels.
    /// </summary>
    private void AddTreeViewItem(XmlSecObjectInfo secObject, ItemsControl item)
    {
      var headedItem = item as HeaderedItemsControl;

      if (headedItem != null)
        SetSecObjectHeader(headedItem, secObject);

      foreach (var childSecObject in secObject.ChildSecObjects)
      {
        var tvItem = new TreeViewItem();
        tvItem.KeyDown += secObjectItem_KeyDown;
        item.Items.Add(tvItem);
        AddTreeViewItem(childSecObject, tvItem);
      }

      foreach (var channelId in secObject.ChildChannels)
      {
        var channelId1 = channelId;
        var tvItem = new TreeViewItem();
        tvItem.MouseLeftButtonUp += channelItem_MouseLeftButtonUp;
        tvItem.KeyUp += channelItem_KeyUp;
        tvItem.Selected += channelItem_Selected;
        var channel = ApplicationState.Brirarel.ServerConfig.AvailableChannels.FirstOrDefault(c => c.Id == channelId1);
        // Channel ids missing from AvailableChannels are skipped; their item is created but never
        // added or mapped.
        if (channel != null)
        {
          item.Items.Add(tvItem);
          _tvItemToGuid[tvItem] = channel;
          // The item is already added and mapped, so marking it selected here can raise
          // channelItem_Selected and start the preview for the initial channel.
          SetChannelChildItem(channel, tvItem);
        }
      }
    }

    protected virtual void SetSecObjectHeader(HeaderedItemsControl headeredItem, XmlSecObjectInfo secObject)
    {
      headeredItem.Header = GetNameStackPanel(secObject.Name, false);
    }

    protected virtual void SetChannelChildItem(ChannelDescription channel, TreeViewItem channelChildItem)
    {
      channelChildItem.Header = GetNameStackPanel(channel.Name);

      if (channel.Id == _selectedChannelId)
      {
        channelChildItem.IsSelected = true;
        ExpandTreeItem(channelChildItem);
      }
    }

    protected void ExpandTreeItem(TreeViewItem channelChildItem)
    {
      foreach (TreeViewItem parent in GetItemsParents(channelChildItem))
      {
        parent.IsExpanded = true;
      }
    }

    protected void CollapseTreeItem(TreeViewItem channelChildItem)
    {
      foreach (TreeViewItem parent in GetItemsParents(channelChildItem))
      {
        parent.IsExpanded = false;
      }
    }

    /// <summary>
    /// Yields ancestors nearest first through the logical Parent, stopping at the TreeView since it
    /// is not a TreeViewItem; the item itself is not yielded.
    /// </summary>
    protected IEnumerable<TreeViewItem> GetItemsParents(TreeViewItem channelTvItem)
    {
      var parent = channelTvItem.Parent as TreeViewItem;

      while (parent != null)
      {
        yield return parent;
        parent = parent.Parent as TreeViewItem;
      }
    }

    private void channelItem_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter)
      {
        DialogResult = true;
      }

    }

    /// <summary>
    /// Space or Enter toggles expansion only on the item that is itself selected.
    /// </summary>
    private void secObjectItem_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter || e.Key == Key.Space)
      {
        var treeViewItem = sender as TreeViewItem;
        if (treeViewItem == null || !treeViewItem.IsSelected) return;
        treeViewItem.IsExpanded = !treeViewItem.IsExpanded;
      }

    }

    private void channelItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Two releases at ticks 10000 and 10250 differ by 250, under 300, so the dialog closes; the
      // two clicks may land on different channel items.
      if (Environment.TickCount - _lastClickTickCount < 300)
      {
        DialogResult = true;
      }
      _lastClickTickCount = Environment.TickCount;
    }

    private void channelItem_Selected(object sender, RoutedEventArgs e)
    {
      // Once a result is set, selection changes are ignored so the preview is not rebound while
      // closing.
      if (DialogResult != null) return;
      var treeViewItem = sender as TreeViewItem;
      var brirarel = ApplicationState.Brirarel;
      if (treeViewItem == null ||
          brirarel == null ||
          !_tvItemToGuid.ContainsKey(treeViewItem))
        return;

      // The preview is detached from the previous channel's frame channel before it is bound to
      // the new one.
      if (CcPreview.Description != null)
      {
        var frameChannel = brirarel.GetFrameChannel(CcPreview.Description.Id);
        frameChannel.FullDetachFromQueue(CcPreview.Id);
      }

      _selectedChannelId = _tvItemToGuid[treeViewItem].Id;

      CcPreview.Description = _tvItemToGuid[treeViewItem];
      CameraManager.ChangeChannel(CcPreview, CcPreview.Description);

      CcPreview.EnablePreviewView();
      brirarel.UpdateCamerasWithDelay();
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }

    protected void SelectChannelWindow_OnClosing(object sender, CancelEventArgs e)
    {
      CameraManager.ClearAndStopTimers();
    }

    /// <summary>
    /// isChannel picks the camera icon over the building icon; the 15 by 15 icon is followed by the
    /// name, indented 5 units.
    /// </summary>
    protected StackPanel GetNameStackPanel(string name, bool isChannel = true)
    {
      var panel = new StackPanel { Orientation = Orientation.Horizontal };

      var image = new Image
                    {
                      Source = new BitmapImage(isChannel ? _cameraImageUri : _secObjectImageUri),
                      Stretch = Stretch.Fill,
                      Width = 15,
                      Height = 15,
                    };

      var textBlock = new TextBlock
                      {
                        Text = name,
                        Margin = new Thickness(5, 0, 0, 0),
                      };

      panel.Children.Add(image);
      panel.Children.Add(textBlock);

      return panel;
    }

    private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
      var allItemChildren = GetAllItemChildren();

      // An empty box, or one still showing its watermark text, makes every item visible again but
      // leaves expansion as it is.
      if (string.IsNullOrEmpty(SearchTextBox.Text) ||
          (SearchTextBox.DisplayWatermark && SearchTextBox.Text == SearchTextBox.Watermark))
      {
        foreach (var treeViewItem in allItemChildren)
        {
          treeViewItem.Visibility = Visibility.Visible;
        }
        return;
      }

      // Case-insensitive substring match on channel names only, so typing "gate" matches "North
      // Gate"; security object names are not searched. The query is lazy and runs in the loop
      // below.
      var filtered =
        _tvItemToGuid.Where(
                ti => ti.Value.Name.ToLower().Contains(SearchTextBox.Text.ToLower()));

      // Everything is hidden first so that only matches and their ancestors end up visible.
      foreach (var treeViewItem in allItemChildren)
      {
        treeViewItem.Visibility = Visibility.Collapsed;
      }

      foreach (var pair in filtered)
      {
        var tvItem = pair.Key;
        tvItem.Visibility = Visibility.Visible;

        var parentsTvItems = GetItemsParents(tvItem);
        foreach (var treeViewItem in parentsTvItems)
        {
          treeViewItem.Visibility = Visibility.Visible;
          // Ancestors are expanded so that each match can be seen without further clicks.
          treeViewItem.IsExpanded = true;
        }
      }
    }

    /// <summary>
    /// Iterative depth-first walk that lazily yields every TreeViewItem in the tree, root items
    /// included; since roots are pushed in order, the last root comes out first.
    /// </summary>
    private IEnumerable<TreeViewItem> GetAllItemChildren()
    {
      var stack = new Stack<TreeViewItem>();
      foreach (var root in TvRoot.Items)
      {
        var treeViewItem = root as TreeViewItem;
        if (treeViewItem != null)
        {
          stack.Push(treeViewItem);
        }
      }

      while (stack.Count > 0)
      {
        var tvitem = stack.Pop();
        yield return tvitem;

        foreach (var it in tvitem.Items)
        {
          var child = it as TreeViewItem;
          if (child != null)
          {
            stack.Push(child);
          }
        }
      }
    }
  }
}
