/*
 * A partial class that holds an impulse's level and duration as plain integers.
 */
namespace Gardalor
{
    public partial class DigitalImpulse
    {
        public int Level;
        public int Duration;
    }
}
