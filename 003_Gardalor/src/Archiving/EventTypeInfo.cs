using System;

namespace Gardalor.Archiving
{
    /// <summary>
    /// Описание типа события
    /// </summary>
    public class EventTypeInfo
    {
        /// <summary>
        /// Идентификатор типа события
        /// </summary>
        public Guid Id;

        /// <summary>
        /// Название типа события
        /// </summary>
        public string Name;

        /// <summary>
        /// Both arguments are stored as given; a null name is not rejected.
        /// </summary>
        public EventTypeInfo(Guid id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
