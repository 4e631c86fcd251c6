using System.Collections.Generic;

namespace Gardalor
{
    /// <summary>
    /// Интерфейс класса, предоставляющего возможность работать с аппаратными выходами цифровной камеры.
    /// </summary>
    public interface IDigitalOutputsController
    {
        /// <summary>
        /// Выполняет переинициализацию контроллера
        /// </summary>
        void Reinitialization();    // см. коммент для метода Reinitialization из IPtzController  

        /// <summary>
        /// Освобождение захваченных контроллером ресурсов.
        /// </summary>
        void CleanUp();             // см. коммент для метода CleanUp из IPtzController

        /// <summary>
        /// Возвращает возможности устройства
        /// </summary>
        /// <returns>Возможности устройства</returns>
        IOCapabilities GetCapabilities();

        /// <summary>
        /// Устанавливает значение статического выхода устройства
        /// </summary>
        /// <param name="portId">Номер активирующегося выхода</param>
        /// <param name="value">Устанавливаемый статус для выхода</param>
        void SetOutput(int portId, int value);

        /// <summary>
        /// Устанавливает значения статического или импульсного выходов камеры
        /// </summary>
        /// <param name="portId">Номер активирующегося выхода</param>
        /// <param name="pulses">Список устанавливаемых пульсов для выхода</param>
        void SetOutput(int portId, DigitalImpulse[] pulses);

        /// <summary>
        /// Метод для получения значений статических выходов умной камеры
        /// </summary>
        /// <returns>Список состояний выходов</returns>
        List<int> GetOutputsStates();
    }
}
