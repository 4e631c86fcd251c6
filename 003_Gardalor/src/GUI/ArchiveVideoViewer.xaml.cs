/*
 * Hosts an archive viewer that is loaded at run time rather than compiled in. The constructor
 * loads GUI.dll from the executable's folder and creates the first non-abstract type there that
 * implements IArchiveViewer. If that instance is a UserControl, it is embedded as a stretched
 * child with the print and save buttons shown. SwitchToChannel and Play only forward to that
 * instance, so they need the load to have found one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace Gardalor.GUI
{
    /// <summary>
    /// Просмотр архива
    /// </summary>
    public partial class ArchiveVideoViewer : UserControl
    {
        IArchiveViewer _archiveViewer;
        /// <summary>
        /// Конструктор
        /// </summary>
        public ArchiveVideoViewer()
        {
            InitializeComponent();
            LoadArchiveViewerFromDll();
        }

        /// <summary>
        /// Загрузка просмотрщика архива из GUI.dll,
        /// внедрение в качестве дочернего представления
        /// </summary>
        void LoadArchiveViewerFromDll()
        {
            // The path comes from the running executable, not the current directory, so GUI.dll
            // must sit next to the .exe.
            string dllPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), @"GUI.dll");
            // The interface is matched by its full type name; GetInterface returns null for types
            // that do not implement it.
            string interfaceName = typeof(IArchiveViewer).ToString();
            Assembly assembly = Assembly.LoadFrom(dllPath);
            Type[] classesInDll = assembly.GetTypes();
            foreach (var classInDll in classesInDll)
            {
                Type t = classInDll.GetInterface(interfaceName);
                if (t != null)
                {
                    // Activator cannot create abstract implementers, so they are skipped and the
                    // search goes on.
                    if (classInDll.IsAbstract == false)
                    {
                        // The type needs a public parameterless constructor; break keeps only the
                        // first match in GetTypes order.
                        _archiveViewer = Activator.CreateInstance(classInDll) as IArchiveViewer;
                        break;
                    }
                }
            }
            // Only a viewer that is also a UserControl is embedded and configured; otherwise it is
            // referenced but not shown.
            if (_archiveViewer as UserControl != null)
            {
                UserControl uc = _archiveViewer as UserControl;
                // NaN clears any fixed size, so the Stretch alignments let the viewer fill this
                // control.
                uc.Width = double.NaN;
                uc.Height = double.NaN;
                uc.HorizontalAlignment = HorizontalAlignment.Stretch;
                uc.VerticalAlignment = VerticalAlignment.Stretch;
                AddChild(uc);
                _archiveViewer.SetPrintBtnVisibility(true);
                _archiveViewer.SetSaveBtnVisibility(true);
                _archiveViewer.SetFillDisplayMode();
            }
        }

        /// <summary>
        /// Переключение на канал
        /// </summary>
        /// <param name="newChannelId">Идентификатор канал - целевого канала</param>
        public void SwitchToChannel(Guid newChannelId)
        {
            _archiveViewer.SwitchToChannel(newChannelId);
        }

        /// <summary>
        /// Переход к кадру, ближайшему к заданному времени
        /// </summary>
        /// <param name="findTime"></param>
        public void Play(DateTime findTime)
        {
            // new Guid() is Guid.Empty, passed as the first argument together with the target
            // time.
            _archiveViewer.FindFrameNearestToTimeAction(new Guid(), findTime);
        }
    }
}
