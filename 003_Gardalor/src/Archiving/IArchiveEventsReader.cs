using System;
using System.Collections.Generic;
using Gardalor.Analysis;
namespace Gardalor.Archiving
{
    /// <summary>
    /// Экземпляр подобного интерфейса предназначен для извлечения событий и 
    /// получения индесов событий из архива
    /// </summary>
    public interface IArchiveEventsReader : IDisposable
    {
        /// <summary>
        /// Получить типы событий
        /// </summary>
        /// <param name="onlyBasicEvents">Вернуть только базовые события</param>
        /// <param name="isOnlyWithGuiName">Вернуть только события с GUI именем</param>
        /// <returns>Список типов событий</returns>
        List<EventTypeInfo> GetEventTypes(Boolean? onlyBasicEvents, Boolean isOnlyWithGuiName);

        /// <summary>
        /// Получить список каналов
        /// </summary>
        /// <returns>Список каналов</returns>
        List<RawChannelInfo> GetChannels(Guid? filteredPlugin);

        /// <summary>
        /// Расширенный полнотекстовый поиск событий
        /// </summary>
        /// <param name="searchChannelsList">Список ID каналов по которым осуществляется поиск. Может быть пустым или null, тогда задействуются все каналы</param>
        /// <param name="searchEventTypeList">Список ID типов событий. Может быть пустым или null, тогда задействуются все типы</param>
        /// <param name="startTime">Время начала обрезки события</param>
        /// <param name="finishTime">Время окончания обрезки события</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="alarm">0 - событие, 1 - подтвержденная тревога, 2 - отклоненная тревога</param>
        /// <param name="isSearchFromBegin">Поиск с начала если true, с конца если false</param>
        /// <param name="offset">Смещение от начала найденного</param>
        /// <param name="limit">Количество событий получаемое из процедуры (10-1000)</param>
        /// <returns>Список записей событий и счетчик</returns>
        RawArchiveEventsResult FindEventsBasic(
            List<Guid> searchChannelsList,
            List<Guid> searchEventTypeList,
            DateTime? startTime,
            DateTime? finishTime,
            String comment,
            Int32? alarm,
            Boolean isSearchFromBegin,
            Int32 offset,
            Int32 limit);

        /// <summary>
        /// Поиск событий
        /// </summary>
        /// <param name="searchChannelsList">Список ID каналов по которым осуществляется поиск. Может быть пустым или null, тогда задействуются все каналы</param>
        /// <param name="searchEventTypeId">Тип события</param>
        /// <param name="startTime">Время начала обрезки события</param>
        /// <param name="finishTime">Время окончания обрезки события</param>
        /// <param name="comment">Комментарий</param>
        /// <param name="alarm">0 - событие, 1 - подтвержденная тревога, 2 - отклоненная тревога</param>
        /// <param name="isSearchFromBegin">Поиск с начала если true, с конца если false</param>
        /// <param name="offset">Смещение от начала найденного</param>
        /// <param name="limit">Количество событий получаемое из процедуры (10-1000)</param>
        /// <returns>Список записей событий и счетчик</returns>
        RawArchiveEventsResult FindEvents(
            List<Guid> searchChannelsList,
            Guid searchEventTypeId,
            DateTime? startTime,
            DateTime? finishTime,
            String comment,
            Int32? alarm,
            Boolean isSearchFromBegin,
            Int32 offset,
            Int32 limit,
            RawQueryOptions queryOptions);

        /// <summary>
        /// Получить кадр ближайший к событию
        /// </summary>
        /// <param name="rawArchiveChEv_External">Архивированное событие</param>
        /// <param name="width">ширина кадра</param>
        /// <param name="height">высота кадра</param>
        /// <param name="stride">смещение до следующей строки в массиве байт</param>
        /// <param name="format">формат кадра: 0 - BGR24; 1 - BGRA32</param>
        /// <param name="bytes">массив байт с кадром</param>
        /// <param name="frameTime">время найденного кадра</param>
        /// <returns>true - кадр найден, false - кадр НЕ найден</returns>
        Boolean GetFrameNearest(
            RawArchiveChannelEvent rawArchiveChEv_External, 
            out Int32 width, 
            out Int32 height, 
            out Int32 stride, 
            out Int32 format, 
            out byte[] bytes,
            out DateTime? frameTime);
    }
}
