using System;
using Gardalor.Archiving;
using Gardalor.RealTimeFrameProviding;

namespace Gardalor.Action_
{
    /// <summary>Интерфейс Действия</summary>
    public interface IAction
    {
        /// <summary>
        /// Called with the host that supplies channel info and Guid-keyed object storage to this
        /// action.
        /// </summary>
        void Initialize(IActionHost host);
        object GetGUISettingsControl();
        bool IsConfigurated { get; }
        string Description { get; }
        // если IsChannelIndependent равен нулю, то в метод ExecuteEvent передаётся объект канала. в противном случае - null
        bool IsChannelIndependent { get; }
    }

    /// <summary>
    /// Host side handed to IAction.Initialize; SaveObject and GetObject both take a Guid key chosen
    /// by the caller.
    /// </summary>
    public interface IActionHost
    {
        RawChannelInfo GetChannelInfo();
        void SaveObject(Guid id, object obj);
        object GetObject(Guid id);
    }
}
