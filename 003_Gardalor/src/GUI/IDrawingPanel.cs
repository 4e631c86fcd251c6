using System.Windows.Media;

namespace Gardalor.GUI
{
    /// <summary>
    /// Интерфейс, который реализуется панелью для возможности добавления новых отображаемых элементов.
    /// </summary>
    public interface IDrawingPanel
    {
        /// <summary>
        /// Получение ширины панели.
        /// </summary>
        double PanelWidth { get; }

        /// <summary>
        /// Получение высоты панели.
        /// </summary>
        double PanelHeight { get; }

        /// <summary>
        /// Добавить визуальный элемент.
        /// </summary>
        /// <param name="visual">Отображаемый объект.</param>
        void AddVisual(Visual visual);
    }
}
