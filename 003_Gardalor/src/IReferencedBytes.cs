using System;

namespace Gardalor
{
    /// <summary>
    /// Объект подсчитывающий потребителей и высвобождающий ресурсы когда количество потребителей равно нулю
    /// </summary>
    public interface IReferencedBytes : IDisposable
    {
        /// <summary>
        /// Номер внутри массива с которого будет начинаться данные объекта
        /// </summary>
        int Offset { get; }
        
        /// <summary>
        /// Количество байт данных объекта внутри массива
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Массив с полезными данными
        /// </summary>
        byte[] Data { get; }

        /// <summary>
        /// Создать объект управляющий полезными данными с двойным подсчётом ссылок
        /// </summary>
        ReusableArray<byte> CreateReusableArray();
    }
}
