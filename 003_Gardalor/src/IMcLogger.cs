using System;

namespace Gardalor
{/// <summary>
 /// Интерфейс для работы с объектами хранящими информацию об отладке
 /// </summary>
    public interface IMcLogger
    {
        /// <summary>
        /// Имя логгера
        /// </summary>
        String Name { get; }

        void LogInfo(String info);

        void LogError(String info);

        void LogException(Exception e, String info);

        void LogDebug(String info);

        /// <summary>
        /// Two exception variants, debug and info, alongside LogException, each taking the
        /// exception and a message.
        /// </summary>
        void LogDebugException(Exception ex, String info);

        void LogInfoException(Exception ex, String info);

    }
}
