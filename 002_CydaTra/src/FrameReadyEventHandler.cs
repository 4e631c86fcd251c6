/*
 * Delegate types for events that pass a ready frame or raw channel info along with their source.
 */
namespace CydaTra
{
    public delegate void FrameReadyEventHandler(object source, FrameReadyEventArgs arg);
    public delegate void GetInfoEventHandler(object source, RawChannelInfoEventArgs args);
}
