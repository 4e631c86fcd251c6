using System;

namespace Gardalor.Util
{
    /// <summary>
    /// Класс отрезка целых чисел
    /// </summary>
    [Serializable]
    public class IntRange
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public IntRange(){ }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="min">Минимальное число отрезка</param>
        /// <param name="max">Максимальное число отрезка</param>
        public IntRange (int min, int max){
            // Min is not checked against Max, so a reversed range such as 5 to 2 is accepted. The
            // parameterless constructor leaves both at 0.
            Min = min;
            Max = max;
        }

        ///<summary>
        /// Минимальное число отрезка
        ///</summary>
        public int Min;

        ///<summary>
        /// Максимальное число отрезка
        ///</summary>
        public int Max;
    }
}
