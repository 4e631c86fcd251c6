using System;

namespace Gardalor.RealTimeFrameProviding
{
	#region Attribute Classes

    /// <summary>
    /// This attribute applies only to fields, allows one per field, and is inherited.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class EventFieldSaveable : Attribute
    {
        /// <summary>
        /// Order of field in Split Event
        /// </summary>
        int order;
        /// <summary>
        /// Indicate this field can used in scanning log files
        /// </summary>
        bool isIndexable;

        /// <summary>
        /// The setters let usages override Order and IsIndexable as named arguments after the
        /// constructor values.
        /// </summary>
        public bool IsIndexable
        {
            get
            {
                return isIndexable;
            }
            set
            {
                isIndexable = value;
            }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        public EventFieldSaveable(int orderNum, bool indexable)
        {
            this.order = orderNum;
            this.isIndexable = indexable;
        }

    }    

	/// <summary>
	/// DefaultValue has type object, so any constant attribute argument can be passed. Attribute
	/// arguments must be compile-time constants, typeof expressions or arrays of those.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class EventFieldOptions : Attribute
    {
        public object DefaultValue;
        public bool OnlyExactEqualityComparer;

        /// <summary>
        /// This overload leaves OnlyExactEqualityComparer false.
        /// </summary>
        public EventFieldOptions(object defaultValue)
        {
            this.DefaultValue = defaultValue;
        }

        public EventFieldOptions(object defaultValue, bool onlyExactEqualityComparer)
        {
            this.DefaultValue = defaultValue;
            this.OnlyExactEqualityComparer = onlyExactEqualityComparer;
        }
    }

    /// <summary>
    /// Имя экземпляра схемы события для отображения в GUI
    /// Не локализовано. Сделано в этом варианте для простой типизированной коллекции событий
    /// и для инета, а также для совместимости с ранним кодом
    /// Считаем что имя события и схемы в документации (NotifySchemas.doc) одинаково
    /// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EventNameGUI : Attribute
    {
        string svalue;

        public string Value
        {
            get
            {
                return svalue;
            }
            set
            {
                svalue = value;
            }
        }
        /// <summary>
        /// The text is stored exactly as given. For EventLocalizedNameGUI the same field holds an
        /// id string instead of display text.
        /// </summary>
        public EventNameGUI(string name)
        {
            svalue = name;
        }
    }

    /// <summary>
    /// Локализированное имя экземпляра схемы события для отображения в GUI
    /// Такой атрибут не заполняется для схем описанных в записном документе. Сделано при добавлении 
    /// локализации в Интернет монитор
    /// </summary>
    /// <example>
    /// [EventLocalizedNameGUI("DragonPlugin1ScenarioLocalEvents_EventInstanceName")]
    /// </example>
    public class EventLocalizedNameGUI : EventNameGUI
    {
        /// <summary>
        /// AttributeUsage is itself inherited, so this attribute is also limited to classes and
        /// allowed once. Reflection lookups for EventNameGUI also return this subclass, so check
        /// the exact type to tell an id from a plain name.
        /// </summary>
        public EventLocalizedNameGUI( String id) : base(id){}
    }

    /// <summary>
    /// На данный момент используется для определения имени таблицы для сохранения события.
    /// Но выполнить это можно с помощью атрибута (если сделать его обязательным) EventTailable.
    /// На данный момент: если не задан - то событие сохраняется по умолчанию.
    /// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EventDatabaseName : Attribute
	{
		string name;
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		/// <summary>
		/// When this attribute is absent, the event is saved in the default way.
		/// </summary>
		public EventDatabaseName(string name)
		{
			this.name = name;
		}
	}

    /// <summary>
    /// Базовый Attribute-класс для "независящих от схем" атрибутов (ActionByDefault)
    /// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public abstract class ActionByDefault : Attribute{ }

	/// <summary>
	/// Если атрибут присутствует у события, то по умолчанию генерируется тревога
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class EventGeneratesAlarmByDefault : ActionByDefault {}

	/// <summary>
	/// Если атрибут присутствует у события, то по умолчанию может включаться запись
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class EventEnableRecordingByDefault : ActionByDefault {}

    /// <summary>
    /// Если атрибут присутствует у события, то событие по умолчанию выключает запись (для стримов в которых произошло событие)
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EventDisableRecordingByDefault : ActionByDefault { }

	/// <summary>
	/// Если атрибут присутствует у события, то по умолчанию событие к добавлению в журнал
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class EventAddToClientLogByDefault : ActionByDefault {}

	/// <summary>
	/// Имя поля события для отображения в GUI
	/// Не локализовано. Сделано в этом варианте для простой типизированной коллекции событий
	/// и для инета, а также для совместимости с ранним кодом
	/// Считаем что имя события и схемы в документации (NotifySchemas.doc) одинаково
	/// &lt;remarks>
    ///   Первый вариант использования позволял однозначно сопостовлять названия полей и их типы для
    ///   dll схем и для XML. Способ сопоставления описан в NotifyEventFiledInfo.Examples см. NotifySchemas.doc
    ///   Второй вариант использования позволяет задать два словаря для каждой схемы
    ///   1. Тип поля схемы События -> Название или описание класса baseType который образует нестандартное
    ///   незначимое сравнение для константных полей
    ///   2. Название поля схемы События -> Описание или название для отображения в GUI
    /// &lt;/remarks>
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class EventFieldNameGUI : Attribute
    {
        /// <summary>
        /// Field-level counterpart of EventNameGUI. It is limited to fields and allowed once per
        /// field.
        /// </summary>
        string svalue;
        public string Value
        {
            get
            {
                return svalue;
            }
            set
            {
                svalue = value;
            }
        }
        public EventFieldNameGUI(string name)
        {
            svalue = name;
        }
    }

    /// <summary>
    /// Локализированное имя экземпляра схемы события для отображения в GUI
    /// Такой атрибут не заполняется для схем описанных в записном документе. Сделано при добавлении 
    /// локализации в Интернет монитор
    /// </summary>
    /// <example>
    /// [EventFieldLocalizedNameGUI("DragonPlugin1ScenarioLocalEvents_EventInstanceName")]
    /// </example>
    public class EventFieldLocalizedNameGUI : EventFieldNameGUI
    {
        /// <summary>
        /// Lookups for EventFieldNameGUI also return this subclass, so code that reads Value has to
        /// check the exact type to know whether it holds an id.
        /// </summary>
        public EventFieldLocalizedNameGUI(String id) : base(id) { }
    }

    /// <summary>
    /// События с таким атрибутом нельзя использовать в сценариях.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EventNotUseInScenarios : Attribute
    {}

    /// <summary>
    /// События с таким атрибутом определяет в какую бд будет сохраняться событие.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EventDatabase : Attribute
    {
        private EventArchiveDatabase database;

        public EventArchiveDatabase Database
        {
            get { return database; }
            set { database = value; }
        }

        /// <summary>
        /// The database is chosen per event class. The property setter allows it to be given as a
        /// named argument.
        /// </summary>
        public EventDatabase(EventArchiveDatabase db)
        {
            database = db;
        }
    }

    /// <summary>
    /// События с таким атрибутом определяют рекомендуемую жадность ДриМонитора в генерировании события
    /// в периоды массовой регистрации
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EventGenerationFrequency : Attribute
    {
        /// <summary>
        /// This is a public field, so it can also be set as a named argument in the attribute
        /// usage.
        /// </summary>
        public EventGenerationFrequencyMode Frequency;
        public EventGenerationFrequency(EventGenerationFrequencyMode frequency)
        {
            this.Frequency = frequency;
        }
    }
			
	#endregion
}
