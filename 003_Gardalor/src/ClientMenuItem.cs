using Gardalor;

namespace Gardalor
{
	/// <summary>
	/// Базовый класс пункта в клиентском меню
	/// </summary>
	public abstract class ClientMenuItem : System.IDisposable
	{
        /// <summary>
        /// Items start enabled until IsEnabled is set to false.
        /// </summary>
        private bool isEnabled = true;
		/// <summary>
		/// Инициализация. Вызывается после конструктора
		/// </summary>
		/// <param name="toolSet">Набор API Клиента</param>
		public abstract void Initialize(IPluginToolSet toolSet);

		/// <summary>
		/// Отображаемое имя
		/// </summary>
		public abstract string Name { get; }
		
		/// <summary>
		/// Делегат обработчика выбора (клика) пункта в меню
		/// </summary>
		public abstract void OnClicked();

		/// <summary>
		/// Финализация. Вызывается перед Dispose
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		/// Свойство доступности
		/// </summary>
		public bool IsEnabled
		{
			get { return this.isEnabled; }
			set { this.isEnabled = value; }
		}
	}
}
