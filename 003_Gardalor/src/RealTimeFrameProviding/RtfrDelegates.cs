using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// метод, вызывающийся для получения событий с устройства
    /// </summary>
    /// <param name="channelEvent">принятое событие. Из него можно получить IP-адрес, с которого
    /// пришло событие, а также само событие и состояние потока IO-событий</param>
    public delegate void ReceiveEventDelegate(RawChannelEvent channelEvent);
    /// <summary>
    /// метод, для порождения событий в потоке событий
    /// </summary>
    /// <param name="externalEvent">событие, которое необходимо сгенерировать</param>
    /// <param name="generateAlarm">Нужно ли генерировать аларм. Если данное событие не приводит к появлению аларма, то данный параметр
    /// означает, что данное событие всё равно нужно записать в архив</param>
    public delegate void GenerateEventDelegate(RawChannelEvent externalEvent, Boolean generateAlarm);
    /// <summary>
    /// метод, вызывающийся при получении команды, посылаемой на устройство
    /// </summary>
    /// <param name="channelCommand">команда для устройства</param>
    public delegate void ExecuteCommandDelegate(RawChannelCommand channelCommand);
    /// <summary>
    /// метод, вызывающийся при получении команды со сдвигом адреса устройства на 1000 для широковещатетельных команд
    /// </summary>
    /// <param name="channelCommand">команда для устройства</param>
    /// <param name="useBroadcasting">идёт ли обращение к устройству действительно как широковещательное, или просто команда
    /// была модифицирована для сдвига адреса на 1000 из-за того, что она изначально была послана широковещательной</param>
    public delegate void ExecuteCommandExDelegate(RawChannelCommand channelCommand, Boolean useBroadcasting);
    /// <summary>
    /// метод, вызывающийся для установки разрешения, fps'а и степени сжатия в потоке устройства
    /// </summary>
    /// <param name="conParameters">параметры подключения к устройству</param>
    /// <param name="subParameters">параметры подключения к потоку на устройстве</param>
    /// <returns>успешность операции</returns>
    public delegate bool SetDeviceParametersDelegate(ConnectionParameters conParameters, SubStreamParameters subParameters);
    /// <summary>
    /// метод, вызывающийся для активации механизма получения данных с видеокамеры
    /// (либо преобразования полученных видеобайтов в пакеты фреймов и т.п.)
    /// </summary>
    /// <param name="conParameters">параметры подключения к устройству</param>
    /// <param name="subParameters">параметры подключения к потокам устройства</param>
    /// <returns></returns>
    public delegate ICameraServiceProvider GetCameraServiceDelegate(ConnectionParameters conParameters, SubStreamParameters[] subParameters);
    /// <summary>
    /// метод, вызывающийся для получения возможностей устройства
    /// </summary>
    /// <param name="parameters">параметры подключения к устройству</param>
    /// <returns>возможности устройства</returns>
    public delegate OnvifDeviceCapabilities GetAdditionalCapabilitiesDelegate(ConnectionParameters parameters);

    /// <summary>
    /// метод, вызывающийся для получения объекта поиска устройств
    /// </summary>
    /// <returns></returns>
    public delegate Gardalor.Discovery.DeviceFinder GetDeviceFinderDelegate();

    /// <summary>
    /// метод, вызывающийся для получения кодека для вывода звука
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public delegate Gardalor.OutputSound.OutputSoundCodec GetOutputSoundCodec(ConnectionParameters parameters);

    /// <summary>
    /// обработчик события прихода IO-события
    /// </summary>
    /// <param name="sender">источник события</param>
    /// <param name="e">данные события</param>
    public delegate void NewRawEventHandler(object sender, NewEventEventArgs e);

    /// <summary>
    /// обработчик события прихода видеоданных
    /// </summary>
    /// <param name="sender">источник события</param>
    /// <param name="e">данные кадра</param>
    public delegate void NewRawFrameEventHandler(object sender, NewRawFrameEventArgs e);
}
