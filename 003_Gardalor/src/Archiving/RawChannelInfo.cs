using System;

namespace Gardalor.Archiving
{
    /// <summary>
    /// Описательные данные о камере в архиве
    /// </summary>
    [Serializable]
    public class RawChannelInfo
    {
        /// <summary>
        /// The fields are readonly, so these three values are fixed once the constructor returns; a
        /// null name or ip is stored as given.
        /// </summary>
        public RawChannelInfo(Guid id, string name, string ip)
        {
            Id = id;
            Name = name;
            Ip = ip;
        }

        /// <summary>
        /// Идентификатор камеры
        /// </summary>
        public readonly Guid Id;

        /// <summary>
        /// Название камеры
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// IP адрес камеры
        /// </summary>
        public readonly string Ip;
    }
}
