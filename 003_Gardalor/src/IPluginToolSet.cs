using System.Collections.Generic;
using Gardalor.Archiving;
using System;

namespace Gardalor
{
    /// <summary>
    /// Интерфейс к набору возможностей платформы для плагинов, предназначенных для анализа видеопотока.
    /// </summary>
    public interface IPluginToolSet
    {
        IArchiveEventsReader GetArchiveReader();

        /// <summary>
        /// Данный метод отправляет плагину, установленному на сервере, сообщение
        /// </summary>
        /// <param name="pluginId">Идентификатор плагина для видеоанализа</param>
        /// <param name="cmdObj">Объект с настройками</param>
        /// <returns>Возвращает ключ с ответом</returns>
        Dictionary<Guid, object> SendChannelsCommand(Guid pluginId, List<Guid> channelsId, object cmdObj);

        /// <summary>
        /// The handler is tied to both subscrId and channelId, and is called with the channel id,
        /// the event and the alarm flag.
        /// </summary>
        void SetEventsHandler(Guid subscrId, Guid channelId, EventsHandler eventsHandler);

        /// <summary>
        /// Both settings parts come back as untyped objects that the caller must cast.
        /// </summary>
        PluginSettings GetPluginSettings(Guid channelId, Guid pluginId);
    }
}
