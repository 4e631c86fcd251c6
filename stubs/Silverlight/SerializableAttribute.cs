// Silverlight has no System.SerializableAttribute. This stand-in is compiled only into the Silverlight
// build of CydaTra, so that Gardalor's PtzCapabilities.cs, which carries the attribute, compiles there.
namespace System
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    public sealed class SerializableAttribute : Attribute
    {
    }
}
