using System;

namespace Gardalor
{
    /// <summary>
    /// Интерфейс для работы с объектами отладки предоставляемыми хостом
    /// </summary>
    public interface IMcLogMgr
    {
        /// <summary>
        /// Запись информации
        /// </summary>
        /// <param name="info">Текст для записи</param>
        void LogInfo(String info);

        /// <summary>
        /// Записать информацию об исключениии
        /// </summary>
        /// <param name="e">Иключение</param>
        /// <param name="info">Текст для записи</param>
        void LogException(Exception e, String info);

        /// <summary>
        /// Записать информацию об ошибке
        /// </summary>
        /// <param name="info">Текст для записи</param>
        void LogError(String info);

        /// <summary>
        /// Записать информацию для отладки
        /// </summary>
        /// <param name="info">Текст для записи</param>
        void LogDebug(String info);

        /// <summary>
        /// Записать информацию по исключению во время оперативной работы
        /// </summary>
        /// <param name="info">Текст для записи</param>
        [Obsolete("Устарело от 22.08.2013")]
        void LogDebugException(String info);

        /// <summary>
        /// Записать информацию об исключениии во время оперативной работы
        /// </summary>
        /// <param name="e">Исключение</param>
        /// <param name="info">Текст для записи</param>
        void LogDebugException(Exception e, String info);

        /// <summary>
        /// Создать логгер с указанным именем и шаблоном записи
        /// </summary>
        /// <param name="name">Имя лога</param>
        void CreateLogger(String name, String pattern);

       /// <summary>
       /// Создать логгер с указанным именем
       /// </summary>
       /// <param name="name">Имя лога</param>
	    void CreateLogger(String name);

        /// <summary>
        /// Получить логгер
        /// </summary>
        /// <param name="name">Имя логгера</param>
        /// <returns>Логгер с указанным именем</returns>
        IMcLogger GetLogger(String name);
    }
}
