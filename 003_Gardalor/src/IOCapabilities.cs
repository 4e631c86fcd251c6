namespace Gardalor
{
    /// <summary>
    /// Возможности контроллера цифровых выходов
    /// </summary>
    public struct IOCapabilities
    {
        /// <summary>
        /// Количество цифровых входов
        /// </summary>
        public int InputsCount;

        /// <summary>
        /// Количество цифровых выходов
        /// </summary>
        public int OutputsCount;

        /// <summary>
        /// Признак поддержки импульсного режима
        /// </summary>
        public bool ImpulseModeSupports;

        /// <summary>
        /// Признак поддержки получения состояния выходов
        /// </summary>
        public bool OutputsStatesRequestSupported;
    }
}
