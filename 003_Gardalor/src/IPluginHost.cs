using System.Collections.Generic;
using Localization;

namespace Gardalor
{
    /// <summary>
    /// Интерфейс хоста для плагинов.
    /// </summary>
    public interface IPluginHost
    {
        /// <summary>
        /// Метод запрашивает у хоста объект реализующий интерфейс IMcLogMgr для записи в его лог отладочной информации.
        /// Под отладочной информацией подразумевается информация, записываемая с помощью вызова метода Log интерфейсаIMcLogMgr.
        /// </summary>
        /// <returns>Ссылка на интерфейс IMcLogMgr</returns>
        IMcLogMgr GetLogManager();

        /// <summary>
        /// A second IMcLogMgr source beside GetLogManager. Because they are separate calls, a
        /// plugin decides where its records go by which manager it asks for.
        /// </summary>
        IMcLogMgr GetCamerasLogManager();

        /// <summary>
        /// Comes from the host, so a plugin can only call it after IPlugin.Initialize has handed it
        /// the IPluginHost.
        /// </summary>
        ILocalizationManager GetLocalizationManager();

        /// <summary>
        /// Регистрация плагином типа устройства
        /// </summary>
        /// <param name="regInfo">Информация о типе устройства</param>
        void RegisterDevType(Gardalor.RealTimeFrameProviding.DevType_RegInfo regInfo);

        /// <summary>
        /// Регистрация RTFR
        /// </summary>
        /// <param name="regInfo">Информация о RTFR</param>        
        void RegisterRTFR(RTFR_RegInfo regInfo);

        /// <summary>
        /// Регистрация детектора движения
        /// </summary>
        /// <param name="mdType">Тип детектора движения</param>
        void RegisterMotionDetector(System.Type mdType);

        /// <summary>
        /// Регистрация визуализатора
        /// </summary>
        /// <param name="visualizerType">Тип</param>
        /// <param name="requiredPluginIDs">Идентификаторы плагинов визуализуемых эелементов</param>
        void RegisterRTVisualizer(System.Type visualizerType, List<System.Guid> requiredPluginIDs);

        /// <summary>
        /// Регистрация индексатора (индекс является динамической частью индексатора)
        /// </summary>
        /// <param name="indexatorType">Тип индексатора</param>
        void RegisterIndexator(System.Type indexatorType);

        /// <summary>
        /// Регистрация индекса
        /// </summary>
        /// <param name="indexType">Тип индекса (наследник Index)</param>
        void RegisterIndex(System.Type indexType);

        /// <summary>
        /// Регистрация трекера
        /// </summary>
        /// <param name="trackerType">Тип трекера (наследник Tracker)</param>
        void RegisterTracker(System.Type trackerType);

        /// <summary>
        /// Регистрация плагина, предназначенного для дополнительного видеоанализа
        /// </summary>
        /// <param name="analystType">Тип</param>
        void RegisterAnalyst(System.Type analystType);

        /// <summary>
        /// Регистрация плагина, предназначенного для обработки событий системы
        /// </summary>
        /// <param name="eventProcessorType">Тип плагина, предназначенного для обработки событий системы</param>
        void RegisterEventProcessor(System.Type eventProcessorType);

        /// <summary>
        /// Регистрация события 
        /// </summary>
        /// <param name="eventType">Тип события</param>
        void RegisterExternalEvent(System.Type eventType);

        /// <summary>
        /// Регистрация действия
        /// </summary>
        /// <param name="actionType">Тип класса действия</param>
        void RegisterExternalAction(System.Type actionType);

        /// <summary>
        /// Like RegisterRTVisualizer, this passes a System.Type rather than an instance, together
        /// with the Guid ids of the plugins it requires.
        /// </summary>
        void RegisterMenuItem(System.Type menuItemType, List<System.Guid> requiredPluginIDs);
    }
}
