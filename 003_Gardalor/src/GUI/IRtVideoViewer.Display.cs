using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using Localization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Interop;

namespace Gardalor.GUI
{
    /// <summary>
    /// Инкапсулирует логику просмотра видео потока реального времени
    /// </summary>
    public partial interface IRtVideoViewer
    {
        /// <summary>
        /// Идентификатор канала
        /// </summary>
        Guid ChannelId { get; }

        /// <summary>
        /// Пункты меню, обеспечивающих управление с этого наблюдателя. Эти же элементы будут выводиться в контекстном меню
        /// наблюдателя на дисплее
        /// </summary>
        IEnumerable<Control> MenuItems { get; }
        /// <summary>
        /// Является ли наблюдатель активным в данный момент
        /// </summary>
        bool IsActive { get; set; }
        /// <summary>
        /// возможно ли активировать наблюдателя на дисплее. В основном это зависит от количества потоков в наблюдателе (например,
        /// для мозаичного этот метод должен всегда возвращать false)
        /// </summary>
        bool IsActivatable { get; set; }
        /// <summary>
        /// Уничтожить все ресурсы, связанные с наблюдателем
        /// </summary>
        void Dispose();
        /// <summary>
        /// Интерфейс, который отображается в окошке наблюдателя
        /// </summary>
        UserControl UserControl { get; }
        /// <summary>
        /// громкость звука потока
        /// </summary>
        int SoundVolume { get; set; }
        /// <summary>
        /// переключить наблюдателя по определённому каналу. Переключение означает, что должен быть запущен
        /// видео и (или) аудио поток видеокамеры
        /// </summary>
        /// <param name="channelId">идентификатор канала, который нужно начать просматривать</param>
        void SwitchToChannel(Guid channelId);

        /// <summary>
        /// Устанавливается, если пропорции видеопотока не совпадают с пропорциями окна, в котором он
        /// просматривается
        /// </summary>
        void SetFillMode();
    }

    /// <summary>
    /// делегат для регистрации пункта меню
    /// </summary>
    /// <param name="item"></param>
    public delegate void RegisterChannelMenuItemHandler(MenuItem item);
}
