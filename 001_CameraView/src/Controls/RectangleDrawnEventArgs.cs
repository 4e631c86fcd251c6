/*
 * Event data carrying two WPF Point fields, P1 and P2, for handlers of this event type.
 */
using System;
using System.Windows;

namespace CameraView.Controls
{
    public class RectangleDrawnEventArgs : EventArgs
    {
        public Point P1;
        public Point P2;
    }
}
