namespace Gardalor
{
    public class DigitalImpulse
    {
        public int Level;
        public int Duration;
    }
}
