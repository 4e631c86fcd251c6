/*
 * A WPF check box that keeps the channel description it was created for, readable through Channel.
 */
using System.Windows.Controls;
using CydaTra.ConfigObjects;

namespace CameraView.Controls
{
    public class ChannelCheckBox : CheckBox
    {
        /// <summary>
        /// Set only by the constructor; a null description is stored as given.
        /// </summary>
        public ChannelDescription Channel { get; private set; }

        public ChannelCheckBox(ChannelDescription description)
        {
            Channel = description;
        }
    }
}
