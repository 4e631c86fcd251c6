using System.Collections.Generic;
namespace Gardalor
{
    public partial class DigitalImpulse
    {
        public int PortIdx { get; set; }       // индекс выхода 
        public int PulseOnTime { get; set; }   // длительность импульса после срабатывания в мс
        public int PulseOffTime { get; set; }  // длительность импульса после отпускания в мс
    }

    public class DigitalIoErrors
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them without a check.
        /// </summary>
        public List<int> DigitalInputs = new List<int>();
        public List<int> DigitalOutputs = new List<int>();
    }
}
