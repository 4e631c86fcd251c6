using System;
using Gardalor.RealTimeFrameProviding;

namespace Gardalor.Action_
{
    /// <summary>
    /// Values are fixed explicitly, so the numeric codes stay the same if members are reordered or
    /// new ones are added.
    /// </summary>
    public enum ActionTarget
    {
        Handler = 0,
        CGI = 1,
        Brirarel = 2
    }

    #region Аттрибуты

    /// <summary>
    /// Атрибут внешнего действия (plugin)
    /// </summary>
    public class ActionGUIName : Attribute
    {
        /// <summary>
        /// Имя текущего внешнего действия (plugin) в GUI клиента.        
        /// </summary>        
        private string svalue;
        public string Value
        {
            get { return svalue; }
            set { svalue = value; }
        }
        /// <summary>
        /// The constructor and the setter store the value unchanged; null or empty text is not
        /// rejected.
        /// </summary>
        public ActionGUIName(string value)
        {
            svalue = value;
        }
    }

    /// <summary>
    /// Атрибут внешнего действия (plugin)
    /// </summary>
    public class ActionGUILocalizedName : ActionGUIName
    {        
        /// <summary>
        /// Определяет имя текущего внешнего действия (plugin) в GUI клиента.        
        /// </summary>
        /// <param name="value">Ключ стринга в файле локализации #. Если передаётся НЕ ключ, то в локализации для плагина используется это значение.</param>
        public ActionGUILocalizedName(string value)
            : base(value)
        {
        }
    }

    /// <summary>
    /// Атрибут внешнего действия (plugin). 
    /// </summary>
    public class ActionNeedsEventArgument : Attribute
    { }

    /// <summary>
    /// Атрибут внешнего действия (plugin).     
    /// </summary>
    public class ActionTargetHost : Attribute
    {
        public ActionTarget Target;
        /// <summary>
        /// Target is a public field, so it can still be changed after the attribute is built.
        /// </summary>
        public ActionTargetHost(ActionTarget target)
        {
            Target = target;
        }
    }

    #endregion

    /// <summary>
    /// Интерфейс внешнего действия.
    /// </summary>
    [Serializable]
    public abstract class ExternalAction : IAction
    {
        /// <summary>
        /// Делегат, выполняющий внешние команды.
        /// Используется начиная с версии 4.2 alpha 1.3
        /// </summary>
        [NonSerialized]
        public ExecuteCommandDelegate ExecuteCommand;

        /// <summary>
        /// Делегат, генерирующий события.
        /// Используется начиная с версии 4.2 alpha 1.3.
        /// </summary>
        [NonSerialized]
        public GenerateEventDelegate GenerateEvent;

        /// <summary>
        /// Указатель на действующий экземпляр сервера.
        /// Используется начиная с версии 4.2 alpha 1.2. (до этой версии API host-а не было и параметр не передавался)
        /// </summary>
        [NonSerialized]
        protected IActionHost actionHost;

        /// <summary>
        /// Отображается в интерфейсе как панель опций
        /// </summary>
        /// <returns>WPF контрол</returns>
        public abstract object GetGUISettingsControl();

        /// <summary>
        /// Годен ли к использованию? (проверляет конфигурацию)
        /// </summary>
        public abstract bool IsConfigurated { get; }

        
        /// <summary>
        /// Abstract with no default, so every action must supply its own text.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Выполняется по срабатыванию события.
        /// Берйте и действуйте!
        /// </summary>
        /// <param name="channelEvent">Событие</param>
        public abstract void Run(RawChannelEvent channelEvent);

        /// <summary>
        /// Инициализация. Позволяет установить указатель на сервер.
        /// Использовать его вы можете для выполнения действий на сервере.
        /// Используется начиная с версии 4.2.
        /// </summary>
        /// <param name="host">Указатель на действующий Windows Service Host.</param>        
        public virtual void Initialize(IActionHost host)
        {
            // Until Initialize runs, actionHost is null. It is NonSerialized, so it is null again
            // after deserialization and must be set again. An override that skips this base call
            // leaves it null.
            this.actionHost = host;
        }

        /// <summary>
        /// True если для выполнения действия нет нужны в индивидуальном сетапе на каждый экземпляр камеры.
        /// False если необходим инивидуальный сетап на каждую камеру. Сетапер реализован как добавление группы настроек.
        /// Таких групп будет столько, сколько имется устройств в системе, в каждой группе свой набор настроек.
        /// </summary>
        public virtual bool IsChannelIndependent
        {
            // Defaults to true, meaning one shared set of settings; override it to return false
            // when each camera needs its own group.
            get { return true; }
        }
    }
}
