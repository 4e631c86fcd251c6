/*
 * Delegate type for events that report received archive fragments, with the sender as source.
 */
namespace CydaTra
{
    public delegate void GotArchiveFragmentsEventHandler(object source, GotArchiveFragmentsEventArgs args);
}
