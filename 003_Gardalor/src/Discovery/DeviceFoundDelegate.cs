namespace Gardalor.Discovery
{
    /// <summary>Делегат для обработки найденных в сети камер, определение которых реализовано при помощи плагинов.</summary>
    /// <param name="devInfo">Информация о найденном устройстве</param>
    public delegate void DeviceFoundDelegate(DeviceInformation devInfo);
}
