/*
 * WPF control that, when constructed, loads GUI.dll, creates the first concrete type there that
 * implements IRtVideoViewer, and hosts it as a stretched child. Play then forwards a channel id to
 * that loaded viewer, so construction must have found one first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Controls;

namespace Gardalor.GUI
{
    /// <summary>
    /// Логика взаимодействия для RealTimeVideoViewer.xaml
    /// </summary>
    public partial class RealTimeVideoViewer : System.Windows.Controls.UserControl
    {
        IRtVideoViewer _rtviewer;

        /// <summary>
        /// Конструктор
        /// </summary>
        public RealTimeVideoViewer()
        {
            InitializeComponent();
            LoadRtViewerFromDll();
        }

        private void LoadRtViewerFromDll()
        {
            // The path is resolved against the running executable's folder, not the current
            // directory.
            var assemblyPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "GUI.dll");
            var rtViewerType = typeof(IRtVideoViewer).ToString();
            var asm = System.Reflection.Assembly.LoadFrom(assemblyPath);
            var types = asm.GetTypes();
            foreach (var type in types)
            {
                var rtGuiIFace = type.GetInterface(rtViewerType);
                if (rtGuiIFace != null && type.IsAbstract == false)
                {
                    // Only the first non-abstract match is used, and the loop stops after it
                    // whether or not the cast succeeds.
                    _rtviewer = Activator.CreateInstance(type) as IRtVideoViewer;
                    if (null == _rtviewer)
                        break;
                    _rtviewer.SetFillMode();
                    break;
                }
            }
            // If the created viewer is not a UserControl, nothing is added to the visual tree.
            UserControl uc = _rtviewer as System.Windows.Controls.UserControl;
            if (uc == null)
                return;

            // NaN width and height mean automatic size, so the Stretch alignment below fills this
            // control.
            uc.Width = Double.NaN;
            uc.Height = Double.NaN;

            uc.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            uc.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.AddChild(uc);
        }

        /// <summary>
        /// Запуск отображения видеопотока указанного канала
        /// </summary>
        /// <param name="channelId">Идентификатор канала</param>
        public void Play(Guid channelId)
        {
            _rtviewer.SwitchToChannel(channelId);
        }
    }
}
