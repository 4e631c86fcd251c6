namespace Gardalor.OutputSound
{
    /// <summary>
    /// Subclasses set only the fields they need. Any field left unset reads zero, including
    /// DesiredCompressedPortionSize.
    /// </summary>
    public abstract class OutputSoundCodec
    {
        protected int _samplesRate;
        protected int _bitsPerSample;
        protected int _channels;
        protected int _desiredCompressedPortionSize;

        /// <summary>
        /// Количество сэмплов в секунду.
        /// </summary>
        public int SamplesRate { get { return _samplesRate; } }
        /// <summary>
        /// Количество бит на один сэмпл.
        /// </summary>
        public int BitsPerSample { get { return _bitsPerSample; } }
        /// <summary>
        /// Количество каналов.
        /// </summary>
        public int Channels { get { return _channels; } }
        /// <summary>
        /// Размер желаемого фрейма.
        /// </summary>
        public int DesiredCompressedPortionSize { get { return _desiredCompressedPortionSize; } }
    }
}
