using System;
using System.Collections.Generic;

namespace Gardalor.Archiving
{
    /// <summary>
    /// Делегат обратного вызова для получения результатов с сервера хранения архивов записей
    /// </summary>
    /// <param name="fragments">Коллекция фрагментов записей</param>
    public delegate void AsyncGetFragmentsResult(DateTime startTime, DateTime endTime, List<System.Tuple<DateTime, DateTime>> fragments);

    /// <summary>
    /// Экземпляр подобного интерфейса предназначен для управления устройством архива.
    /// </summary>
    public interface IDeviceArchiveController
    {
        /// <summary>
        /// Асинхронное получение списка фрагментов доступных записей за указанный период
        /// </summary>
        /// <param name="startTime">Время начала периода</param>
        /// <param name="endTime">Время окончания перода</param>
        /// <param name="resultCallback">Делегат для передачи полученных данных</param>
        /// <returns>Токен отмены запроса фрагментов</returns>
        System.Threading.CancellationTokenSource GetFragmentsAsync(DateTime startTime, DateTime endTime, AsyncGetFragmentsResult resultCallback);

        /// <summary>
        /// Метод задает необходимые параметры просмотра архива
        /// </summary>
        /// <param name="startTime">Время начала просмотра архива</param>
        /// <param name="forward">True - прямое направление просмотра. null - требуется установка последнего кадра</param>
        /// <param name="speed">Скорость проигрывания</param>
        void SetPlayParameters(DateTime startTime, bool? forward, double speed);
    }
}
