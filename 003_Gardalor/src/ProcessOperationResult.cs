using System;

namespace Gardalor
{
    /// <summary>
    /// Предназначен для возвращения результатов обработки операций на интерфейсе класса, объекты которого работают с камерой.
    /// </summary>
    public enum ProcessOperationResult
    {
        /// <summary>Операция выполнена успешно.</summary>
        Success = 0,
        /// <summary>
        /// Ответ устройства на операцию не получен. Скорее всего не получилось достучаться до устройства. 
        /// Необходимо проверить задана ли правильно строка подключения.
        /// </summary>
        Timeout = 1, 
        /// <summary>В устройстве возникла внутренняя ошибка.</summary>
        InternalErrorOnDevice = 2,
        /// <summary>При работе с выходом камеры возникли проблемы</summary>
        WorkingWithInputOutputProblem = 4,
    };

    internal static class ProcessOperationResultMessages
    {
        /// <summary>
        /// Success maps to an empty string. Any value not listed, including combined bits such as
        /// 3, falls through to the empty string at the end, so an empty message does not by itself
        /// mean Success.
        /// </summary>
        internal static string GetProcessOperationResultMessage(ProcessOperationResult value)
        {
            switch (value)
            {
                case ProcessOperationResult.Success:
                    return String.Empty;
                
                case ProcessOperationResult.Timeout:
                    return "Истёк таймаут.";
                
                case ProcessOperationResult.InternalErrorOnDevice:
                    return "В камере возникла внутренняя ошибка.";
                case ProcessOperationResult.WorkingWithInputOutputProblem:
                    return "Неизвестный тип входа-выхода камеры.";
            }

            return "";
        }
    }
}
