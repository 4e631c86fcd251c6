using System;

namespace Gardalor
{
    /// <summary>Интерфейс плагина</summary>
    public interface IPlugin
    {
        /// <summary>
        /// Уникальный идентификатор плагина
        /// </summary>
        System.Guid Id { get; }

        /// <summary>
        /// Строковое имя плагина, отображаемое в системе
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Строковое имя производителя
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// Инициализация плагина
        /// </summary>
        /// <param name="host">Хост для плагина</param>
        void Initialize(IPluginHost host);
    }
}
