namespace Gardalor
{
    /// <summary>
    /// Объект, ведущий подсчёт своих потребителей
    /// </summary>
    public interface IReleasable
    {
        /// <summary>
        /// Добавить потребителей
        /// </summary>
        /// <param name="cnt">Количество добавляемых потребителей</param>
        void AddConsumers(int cnt);

        /// <summary>
        /// Удалить потребителей
        /// </summary>
        /// <param name="cnt">Количество удаляемых потребителей</param>
        void DelConsumers(int cnt);
    }
}
