/*
 * Turns the base channel tree into a multi-select tree of tri-state checkboxes. The two header
 * overrides build one checkbox per channel and per security object, add them to two lists, and set
 * their first states from the ids passed to the constructor. Ticking a channel recomputes the
 * security objects that directly contain it. Ticking a security object pushes its state to its
 * direct children and then recomputes its parents. Programmatic state changes go through
 * SetCheckBoxState so the handlers don't re-enter each other, and GetSelectedChannels reads the
 * selection back as ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CameraView.Localization;
using CydaTra.ConfigObjects;
using System.Windows.Controls;
using System.Windows;

namespace CameraView.Controls.ChannelSelection {
    public class SelectMultiChannelWindow : SelectChannelWindow {
        private readonly List<ChannelCheckBox> _channelsList = new List<ChannelCheckBox>();
        private readonly List<SecObjectCheckBox> _secObjectsCbList = new List<SecObjectCheckBox>();
        /// <summary>
        /// Ids ticked when the window opens; the header overrides call Contains on it, so it must
        /// be non-null before the tree loads.
        /// </summary>
        private readonly List<Guid> _initiallySelectedChannels;

        public SelectMultiChannelWindow(List<Guid> channelIds) {
            // Assigned before LoadChannelsTreeView so the header overrides can read it; the tree
            // then gets a fixed 240-pixel height, and the multi-select controls are shown.
            _initiallySelectedChannels = channelIds;
            LoadChannelsTreeView();
            Title = Localization.Localization.SelectChannelsText;
            TvRoot.MaxHeight = 240;
            TvRoot.MinHeight = 240;
            AutoSelectGridCb.Visibility = Visibility.Visible;
            SelectAllButton.Visibility = Visibility.Visible;
            ClearAllSelectionButton.Visibility = Visibility.Visible;
            SelectAllButton.Click += SelectAllButton_Click;
            ClearAllSelectionButton.Click += ClearAllSelectionButton_Click;
        }

        /// <summary>
        /// Unticking each box fires its handler, so parent and child states are recomputed along
        /// the way; the tree is collapsed afterwards.
        /// </summary>
        private void ClearAllSelectionButton_Click(object sender, EventArgs e) {
            foreach (ChannelCheckBox cb in _channelsList) {
                cb.IsChecked = false;
            }
            foreach (SecObjectCheckBox cb in _secObjectsCbList) {
                cb.IsChecked = false;
            }
            CollapseAll();
        }

        private void SelectAllButton_Click(object sender, EventArgs e) {
            foreach (ChannelCheckBox cb in _channelsList) {
                cb.IsChecked = true;
            }
            foreach (SecObjectCheckBox cb in _secObjectsCbList) {
                cb.IsChecked = true;
            }
            ExpandAll();
        }

        /// <summary>
        /// Only boxes whose IsChecked is exactly true count; an indeterminate (null) box is left
        /// out.
        /// </summary>
        public List<Guid> GetSelectedChannels() {
            return _channelsList.Where(c => c.IsChecked == true).Select(c => c.Channel.Id).ToList();
        }

        protected object GetChildItemHeaderFromChannel(ChannelDescription channel) {
            var panel = new StackPanel {Orientation = Orientation.Horizontal};
            var chb = new ChannelCheckBox(channel) {
                IsChecked = _initiallySelectedChannels.Contains(channel.Id)
            };
            panel.Children.Add(chb);
            panel.Children.Add(GetNameStackPanel(channel.Name, true));
            // Both events go to one handler, which recomputes the containing security objects in
            // either direction.
            chb.Checked += channelChBox_CheckedChanged;
            chb.Unchecked += channelChBox_CheckedChanged;
            _channelsList.Add(chb);
            return panel;
        }

        private void channelChBox_CheckedChanged(object sender, RoutedEventArgs e) {
            var channelCb = sender as ChannelCheckBox;
            if (channelCb == null) {
                return;
            }
            // Only security objects that list this channel among their direct child channels are
            // refreshed, each against the current selection.
            var chBoxes = _secObjectsCbList.Where(cb => cb.SecObject.GetChildChannels().Contains(channelCb.Channel.Id));
            foreach (var chBox in chBoxes) {
                SetSecObjectCheckBoxState(chBox, GetSelectedChannels());
            }
        }

        protected override void SetChannelChildItem(ChannelDescription channel, TreeViewItem channelChildItem) {
            channelChildItem.Header = GetChildItemHeaderFromChannel(channel);
            if (_initiallySelectedChannels.Contains(channel.Id)) {
                ExpandTreeItem(channelChildItem);
            }
        }

        protected override void SetSecObjectHeader(HeaderedItemsControl headeredItem, XmlSecObjectInfo secObject) {
            var panel = new StackPanel {Orientation = Orientation.Horizontal};
            var chb = new SecObjectCheckBox(secObject);
            panel.Children.Add(chb);
            panel.Children.Add(GetNameStackPanel(secObject.Name, false));
            // The new box has no handler yet; the detach-then-attach in SetCheckBoxState is what
            // subscribes secObjectChBox_CheckedChanged to it.
            SetSecObjectCheckBoxState(chb, _initiallySelectedChannels);
            _secObjectsCbList.Add(chb);
            headeredItem.Header = panel;
        }

        // set subsidiary state checkbox for security objects, verifies its children
        private void SetSecObjectCheckBoxState(SecObjectCheckBox chBox, List<Guid> selectedChannels) {
            var secObject = chBox.SecObject;
            // The state comes from the direct child channels: with children {A, B} and selection
            // {A}, anyCheck is true and allCheck false, giving null (indeterminate); {A, B} gives
            // true and {} gives false. With no child channels All is true, so the box shows
            // checked.
            var allCheck = secObject.GetChildChannels().All(selectedChannels.Contains);
            var anyCheck = secObject.GetChildChannels().Any(selectedChannels.Contains);
            bool? state = false;
            if (anyCheck) {
                state = null;
            }
            if (allCheck) {
                state = true;
            }
            SetCheckBoxState(chBox, secObjectChBox_CheckedChanged, state);
        }

        // switch states of children´s check boxes by security object
        private void secObjectChBox_CheckedChanged(object sender, RoutedEventArgs e) {
            var chb = sender as SecObjectCheckBox;
            if (chb == null) {
                return;
            }
            // Handlers are detached while children are set, so the change reaches direct child
            // channels and direct child security objects only, and none of their handlers runs.
            foreach (Guid channel in chb.SecObject.GetChildChannels()) {
                var cb = _channelsList.FirstOrDefault(c => c.Channel.Id == channel);
                if (cb != null) {
                    SetCheckBoxState(cb, channelChBox_CheckedChanged, chb.IsChecked);
                }
            }
            foreach (XmlSecObjectInfo xmlSecObjectInfo in chb.SecObject.GetChildSecObjects()) {
                var so = _secObjectsCbList.FirstOrDefault(cb => cb.SecObject.Id == xmlSecObjectInfo.Id);
                if (so == null) {
                    return;
                }
                SetCheckBoxState(so, secObjectChBox_CheckedChanged, chb.IsChecked);
            }
            
            // switch parent securyty object state
            foreach (SecObjectCheckBox cb in _secObjectsCbList) {
                if (cb.SecObject.GetChildSecObjects().Select(so => so.Id).Contains(chb.SecObject.Id)) {
                    SetSecObjectCheckBoxState(cb, GetSelectedChannels());
                }
            }
        }

        //suspend event raising during changing the state of channel and security checkbox
        private void SetCheckBoxState(CheckBox cb, RoutedEventHandler eventHandler, bool? state){
            // Detaching first stops the IsChecked assignment from re-entering the handler and
            // bouncing between parent and child; re-attaching leaves one subscription, or adds the
            // first one for a new box.
            cb.Checked -= eventHandler;
            cb.Unchecked -= eventHandler;
            cb.IsChecked = state;
            cb.Checked += eventHandler;
            cb.Unchecked += eventHandler;
        }

        public bool IsAutoSelectGridEnabled() {
            // Null (indeterminate) and false both read as disabled.
            return AutoSelectGridCb.IsChecked == true;
        }
    }    
}
