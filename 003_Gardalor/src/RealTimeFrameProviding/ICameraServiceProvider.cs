using System;
using Gardalor.Archiving;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Интерфейс для получения данных с камер и управления ими
    /// </summary>
    public interface ICameraServiceProvider
    {
        #region События получения кадров и аудиокадров

        /// <summary>
        /// событие прихода видеоданных
        /// </summary>
        event NewRawFrameEventHandler NewRawFrame;

        /// <summary>
        /// событие прихода IO-события
        /// </summary>
        event NewRawEventHandler NewEvent;

        /// <summary>
        /// метод, вызывающийся при получении записи в протокол подключения
        /// </summary>
        event EventHandler NewLogRecord;

        #endregion

        /// <summary>
        /// Выполняется ли запись протокола подключения к устройству
        /// </summary>
        bool IsWritingConnectionLog { get; set; }

        /// <summary>
        /// Строковое представление протокола событий (подключения к устройству)
        /// </summary>
        string ConnectionLog { get; }

        /// <summary>
        /// запущен ли в данный момент указанный поток
        /// </summary>
        /// <param name="streamType">тип потока</param>
        /// <returns></returns>
        bool IsStreamActive(ChannelStreamTypes streamType);

        /// <summary>
        /// Асинхронный метод для получения возможностей устройства
        /// </summary>
        /// <param name="callback">метод обратного вызова</param>
        /// <param name="state">состояние операции</param>
        /// <returns></returns>
        IAsyncResult BeginGetCapabilities(AsyncCallback callback, Object state);

        /// <summary>
        /// Заверышение асинхронной операции
        /// </summary>
        /// <param name="asyncResult">результат операции</param>
        /// <returns></returns>
        DeviceCapabilities EndGetCapabilities(IAsyncResult asyncResult);

        /// <summary>
        /// Запускает поток указанного типа
        /// </summary>
        /// <param name="channelStreamType"></param>
        void StartStream(ChannelStreamTypes channelStreamType);

        /// <summary>
        /// Остановить поток. При остановке происходит оповещение (NewEvent) об остановке потока
        /// со статусом state = RawChannelEvent.StreamState.Stopped
        /// </summary>
        /// <param name="streamType">тип потока</param>
        void StopStream(ChannelStreamTypes streamType);

        /// <summary>
        /// посылка звуковой информации для вывода воспроизведения на колонках камеры
        /// </summary>
        /// <param name="frame"></param>
        void SendSound(RawSoundFrame frame);

        /// <summary>
        /// Возвращает контроллер управления PTZ-устройством
        /// </summary>
        IPtzController GetPtzController();

        /// <summary>
        /// Возвращает контроллер управления цифровыми выходами
        /// </summary>
        /// <returns></returns>
        IDigitalOutputsController GetDigitalOutputsController();

        /// <summary>
        /// Возвращает контроллер управления архивом
        /// </summary>
        IDeviceArchiveController GetDeviceArchiveController();

        /// <summary>
        /// освобождает ресурсы, занятые для получения потоков от устройства
        /// </summary>
        void Release();

    }
}
