namespace Gardalor
{
    /// <summary>
    /// Интерфейс класса, объекты которого предоставляют хранилища для данных семейства Acquire/Release.
    /// Может быть полезен для работы с Iref/Drop
    /// </summary>
    public interface IReusableStorage<T>
    {
        /// <summary>
        /// Запросить массив с полезными данными указанного размера
        /// </summary>
        /// <param name="size">Требуемый размер</param>
        T[] AcquireData(int size);

        /// <summary>
        /// Вернуть массив с полезными данными
        /// </summary>
        /// <param name="array">Запрошенный ранее массив</param>
        void ReleaseData(T[] array);
    }
}
