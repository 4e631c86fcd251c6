namespace Gardalor.Discovery
{
    /// <summary>
    /// Класс поиска устройств
    /// </summary>
    public abstract class DeviceFinder
    {
        /// <summary>
        /// Делегат, вызываемый при обнаружении устройства
        /// </summary>
        public DeviceFoundDelegate DeviceFound;

        /// <summary>
        /// Метод запуска поиска устройств
        /// </summary>
        public abstract void StartSearch();

        /// <summary>
        /// Метод остановки поиска устройств
        /// </summary>
        public abstract void StopSearch();
    }
}
