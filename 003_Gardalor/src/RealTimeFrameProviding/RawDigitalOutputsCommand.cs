namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Базовый класс для команд, управляющих выходами устройств
    /// </summary>
    public abstract class RawDigitalOutputsCommand : RawCameraCommand
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        protected RawDigitalOutputsCommand()
        {
        }
    }

    /// <summary>
    /// Команда записи непрерывного сигнала в выход
    /// </summary>
    public class RawSetDigitalOutputCommand : RawDigitalOutputsCommand
    {
        /// <summary>
        /// 0 или 1 на текущий момент времени
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// номер выхода
        /// </summary>
        public int PortId { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="portId">номер выхода</param>
        /// <param name="value">0 или 1 на текущий момент времени</param>
        public RawSetDigitalOutputCommand(int portId, int value)
        {
            // Value is documented as 0 or 1, but any int is accepted here. The port number is not
            // checked either.
            PortId = portId;
            Value = value;
        }
    }

    /// <summary>
    /// команда отправить импульсы на выход
    /// </summary>
    public class RawSetDigitalPulsesCommand : RawDigitalOutputsCommand
    {
        /// <summary>
        /// описание импульсов
        /// </summary>
        public DigitalImpulse[] Pulses { get; set; }

        /// <summary>
        /// номер выхода
        /// </summary>
        public int PortId { get; set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="portId">номер выхода</param>
        /// <param name="pulses">описание импульсов</param>
        public RawSetDigitalPulsesCommand(int portId, DigitalImpulse[] pulses)
        {
            // Pulses are kept by reference and may be null. Nothing is validated here.
            PortId = portId;
            Pulses = pulses;
        }
    }
}
