namespace Gardalor
{
    /// <summary>
    /// Обёртка над переиспользуемым массивом: полезные данные лежат в Data начиная с Offset, длиной Length
    /// </summary>
    public class ReusableArray<T>
    {
        /// <summary>
        /// Массив с полезными данными
        /// </summary>
        public T[] Data { get; private set; }

        /// <summary>
        /// Номер внутри массива с которого начинаются данные
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// Количество элементов данных внутри массива
        /// </summary>
        public int Length { get; private set; }

        public ReusableArray(T[] data)
            : this(data, 0, data.Length)
        {
        }

        public ReusableArray(T[] data, int offset, int length)
        {
            Data = data;
            Offset = offset;
            Length = length;
        }
    }
}
