using System.Drawing;

namespace Gardalor
{
    /// <summary>Интерфейс контроллера PTZ устройства</summary>
    public interface IPtzController
    {
        //
        // Поведенческие методы 
        //

        /// <summary>Реинициализация контроллера PTZ, с учетом текущего состояния</summary>
        void Reinitialization();
        
        /// <summary>Сообщает контроллеру о завершении работы с ним, чтобы он имел возможность корректно завершить работу, освободит память.</summary>
        void CleanUp();

        /// <summary>Получение возможностей PTZ устройства</summary>
        PtzCapabilities GetCapabilities();

        /// <summary>Получить наименования всех существующих предустановок устройства</summary>
        string[] GetPresetsNames();

        /// <summary>Установить устройство в предустановку с указанным индексом</summary>
        void SetPresetPosition(int presetIndex);

        /// <summary>Переводит PTZ в базовое исходное положение</summary>
        void MoveToHome();

        /// <summary>Команда остановки</summary>
        void Stop();

        /// <summary>Пошаговое изменение положения PTZ</summary>
        void StepMove(int panSpeed, int tiltSpeed);
        /// <summary>Непрерывное изменение положения PTZ</summary>
        void ContiniousMove(int panSpeed, int tiltSpeed);

        /// <summary>Увеличить угол зрения</summary>
        void StepZoomIn(int step);
        /// <summary>Уменьшить угол зрения</summary>
        void StepZoomOut(int step);

        /// <summary>Увеличивать угол зрения с указанной скоростью до тех пор, пока не поступит команда остановки</summary>
        void ContiniousZoomIn(int speed);
        /// <summary>Уменьшать угол зрения с указанной скоростью до тех пор, пока не поступит команда остановки</summary>
        void ContiniousZoomOut(int speed);

        /// <summary>Получить максимально возможное значение линейного зума</summary>
        double GetMaxZoomFactor();

        /// <summary>Получить текущее значение линейного зума</summary>
        double GetCurrentZoomFactor();

        /// <summary>Установить значение линейного зума</summary>
        void SetZoomFactor(double factor);

        /// <summary>Шаг вперед</summary>
        void ZoomTele();

        /// <summary>Шаг назад</summary>
        void ZoomWide();

        /// <summary>Навести устройство на указанную точку кадра</summary>
        void MoveTo(Point point, Size frameSize);
        /// <summary>Показать указанную прямоугольную область кадра</summary>
        void ShowRect(Rectangle rect, Size frameSize);

        /// <summary>Установить объектив камеры в автоматический режим фокусировки</summary>
        void SetAutoFocus();

        /// <summary>Увеличить резкость объектива на указанный шаг</summary>
        void FocusFar(int step);

        /// <summary>Уменьшить резкость объектива на указанный шаг</summary>
        void FocusNear(int step);

        /// <summary>Увеличивать резкость объектива с указанной скоростью до тех пор, пока не поступит команда остановки</summary>
        void ContiniousFocusFar(int speed);

        /// <summary>Уменьшать резкость объектива со скоростью до тех пор, пока не поступит команда остановки</summary>
        void ContiniousFocusNear(int speed);

        /// <summary>Установить объектив в автоматический режим диафрагмы</summary>
        void SetAutoIris();

        /// <summary>Открыть диафрагму объектива на указанную величину</summary>
        /// <param name="step">Величина шага</param>
        void IrisOpen(int step);
        
        /// <summary>Закрыть диафрагму объектива на указанную величину</summary>
        /// <param name="step">Величина шага</param>
        void IrisClose(int step);

        /// <summary>Открыть диафрагму объектива с указанной скоростью</summary>
        /// <param name="speed">Скорость движения диафрагмы</param>
        void ContiniousIrisOpen(int speed);

        /// <summary>Закрыть диафрагму объектива с указанной скоростью</summary>
        /// <param name="speed">Скорость движения диафрагмы</param>
        void ContiniousIrisClose(int speed);

        /// <summary> Включить ИК-подсветку</summary>
        void TurnOnInfraredLight();

        /// <summary>Выключить ИК-подсветку</summary>
        void TurnOffInfraredLight();

        /// <summary>Включить стеклоочиститель </summary>
        void TurnOnWiper();

        /// <summary>Выключить стеклоочиститель </summary>
        void TurnOffWiper();

        /// <summary>Включить стеклоомыватель</summary>
        void RunWasher(); 
    }
}
