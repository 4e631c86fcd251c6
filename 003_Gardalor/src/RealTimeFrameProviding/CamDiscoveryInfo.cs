namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Информация для поиска устройств данного типа в сети
    /// </summary>
    public class CamDiscoveryInfo
    {
    }
}
