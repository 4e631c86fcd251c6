/*
 * Abstract base for real-time visualisers. Initialize stores the plugin tool set, drawing panel
 * and controls container for subclasses, which handle channel events in ProcessEvent and reset
 * their display in Clear. Release drops those references and the menu-item handler.
 */
using System;
using System.Windows.Controls;
using Gardalor.RealTimeFrameProviding;

namespace Gardalor.GUI
{
    public abstract class RTVisualiser
    {
        protected IDrawingPanel drawingPanel;
        protected Panel controlsContrainer;
        protected IPluginToolSet pluginToolset;

        public RegisterChannelMenuItemHandler RegisterChannelMenuItem;

        public abstract void ProcessEvent(Guid channelId, RawChannelEvent chEv, bool isAlarm);

        public abstract void Clear();

        /// <summary>
        /// Only this base method assigns the three protected fields, so overrides that rely on them
        /// must call it.
        /// </summary>
        public virtual void Initialize(Guid Id, IPluginToolSet pluginToolset, IDrawingPanel drawingPanel, Panel controlsContrainer)
        {
            this.pluginToolset = pluginToolset;
            this.drawingPanel = drawingPanel;
            this.controlsContrainer = controlsContrainer;
        }

        public virtual void Release()
        {
            drawingPanel = null;
            controlsContrainer = null;
            pluginToolset = null;
            RegisterChannelMenuItem = null;
        }
    }
}
