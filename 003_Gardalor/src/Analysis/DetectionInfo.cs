using System;
using System.Runtime.InteropServices;
using data_uint8 = System.Byte;

namespace Gardalor.Analysis
{
    /// <summary>
    /// Информация о детекции сцены
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack = 8)]
    public struct DetectionInfo
    {
        /// <summary>
        /// Ширина кадра
        /// </summary>
        public Int32 width;

        /// <summary>
        /// Высота кадра
        /// </summary>
        public Int32 height;

        /// <summary>
        /// Ширина кадра в байтах
        /// </summary>
        public Int32 bgr24stride;

        /// <summary>
        /// Количество элементов в массиве из yCbCr фреймов
        /// </summary>
        public Int32 yCbCrLength;

        /// <summary>
        /// Время кадра(источника)
        /// </summary>
        public Int64 timeStamp;

        /// <summary>
        /// Ссылка на массив структур описывающих bgr24 блоки кадра
        /// </summary>
        public unsafe data_uint8* bgr24ForEachBlock;

        /// <summary>
        /// Ссылка на массив структур описывающих yCbCr блоки кадра
        /// </summary>
        public unsafe data_uint8* yCbCrForEachBlock;

        /// <summary>
        /// Предыдущий grayscale фрейм
        /// </summary>
        public unsafe data_uint8* prevGrayFrameBytes;

        /// <summary>
        /// Кадр полностью декодирован
        /// </summary>        
        public Int32 isFullDecode;

        /// <summary>
        /// Требуется полное декодирование
        /// </summary>
        public Int32 isNeedFullDecode;

        /// <summary>
        /// Количество анализируемых кадров в секунду
        /// </summary>
        public double fullAnalyzeFPS;

        /// <summary>
        /// Наличие векторов в потоке
        /// </summary>
        public Int32 isPresentMV;

        /// <summary>
        /// Использовать при детектировании теней
        /// </summary>
        public Int32 isShadowDetecting;

        /// <summary>
        /// Включить отрисовку квадратов над движущимися объектами
        /// </summary>
        public Int32 IsDrawMovingRects;

        /// <summary>
        /// Делать запись отладочной информации 
        /// </summary>
        public Int32 IsDebugWriting;

        /// <summary>
        /// Включение векторной оптимизации в детекторе движения
        /// </summary>
        public Int32 isMpeg4Optimized;

        /// <summary>
        /// Включение частичной векторной оптимизации h264 потока
        /// </summary>
        public Int32 isH264PartlyOptimized;

        /// <summary>
        /// Кадр является независимым
        /// </summary>
        public Int32 isIndependentFrame;
    }
}
