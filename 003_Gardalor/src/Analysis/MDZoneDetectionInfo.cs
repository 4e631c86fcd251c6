using System;
using System.Runtime.InteropServices;
using data_uint8 = System.Byte;
using data_int16 = System.Int16;

namespace Gardalor.Analysis
{
    /// <summary>
    /// Структура описывающая результат обработки сцены одной зоной детекции движения
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct MDZoneDetectionInfo
    {
        /// <summary>
        /// Количество движущихся объектов на сцене
        /// </summary>
        public int motionObjectsCount;

        /// <summary>
        /// Старые данные (теперь не используются, заменены на массив объектов структуры MDObjectInfo)
        /// </summary>
        public unsafe data_int16* motionBlocks;

        /// <summary>
        /// Массив строк карты детектора в котором выделены движущиеся объекты. (Размер одной строки carteMapWidth)
        /// </summary>
        public unsafe data_uint8* colormap;
    };

    /// <summary>
    /// Структура описывающая результат обработки кадра одной зоной детекции движения
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct MDObjectInfo
    {
        /// <summary>
        /// ссылка на массив smallMap с x-ми координатами площади движения
        /// </summary>
        public unsafe data_int16* motionX;

        /// <summary>
        /// ссылка на массив smallMap с y-ми координатами площади движения
        /// </summary>
        public unsafe data_int16* motionY;

        /// <summary>
        /// количество элементов площади движения
        /// </summary>
        public unsafe int motionLenght;

        /// <summary>
        /// Map size is Int16 here but int in MDZoneInfo. Sequential layout means field types and
        /// order must match the native struct, because changing either moves every later offset.
        /// </summary>
        public Int16 mapWidth;
        public Int16 mapHeight;

        /// <summary>
        /// Bounds are Int16 like motionX and motionY, so they only hold -32768 to 32767.
        /// </summary>
        public Int16 minX;
        public Int16 maxX;
        public Int16 minY;
        public Int16 maxY;
    };

    /// <summary>
    /// Структура описывающая результат обработки сцены в многозонном детекторе движения
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct MDResultInfo
    {
        /// <summary>
        /// Количество активных зон детекции
        /// </summary>
        public int mdZonesCount;

        /// <summary>
        /// Требуется полное декодирование
        /// </summary>
        public int IsNeedFullDecode;

        /// <summary>
        /// Наличие векторов в потоке
        /// </summary>
        public int IsPresentMV;
    };

    /// <summary>
    /// Структура описывающая параметры зоны детекции движения
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct MDZoneInfo
    {
        /// <summary>
        /// Карта зоны
        /// </summary>
        public unsafe data_uint8* map;

        /// <summary>
        /// These are int, unlike the Int16 mapWidth and mapHeight of MDObjectInfo, so copying
        /// between the two needs a narrowing cast. In a 64-bit process the map pointer takes 8
        /// bytes, putting mapWidth at offset 8 and mapHeight at 12; in 32-bit they sit at 4 and 8.
        /// </summary>
        public int mapWidth;
        public int mapHeight;

        /// <summary>
        /// Уровень шума
        /// </summary>
        public float noiseLevel;

        /// <summary>
        /// Минимальная ширина объекта
        /// </summary>
        public float minObjWidth;

        /// <summary>
        /// Минимальная высота объекта
        /// </summary>
        public float minObjHeight;
    };
}
