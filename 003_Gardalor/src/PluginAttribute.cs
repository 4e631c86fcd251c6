using System;

namespace Gardalor
{
    /// <summary>
    /// Атрибут внешнего плагина.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PluginGUINameAttribute : Attribute
    {
        /// <summary>
        /// Именует клиентский плагин
        /// </summary>
        /// <param name="guiName">Выводимое в UI имя</param>
        public PluginGUINameAttribute(string guiName)
        {
            GUIName = guiName;
        }

        /// <summary>
        /// One attribute per class, and it is inherited, so a subclass without its own attribute
        /// shows its base class's name.
        /// </summary>
        public string GUIName;
    }
    /// <summary>
    /// Атрибут внешнего плагина.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PluginGUILocalizedNameAttribute : Attribute
    {
        /// <summary>
        /// Именует клиентский плагин
        /// </summary>
        /// <param name="guiNameKey">Выводимое в UI имя</param>
        public PluginGUILocalizedNameAttribute(string guiNameKey)
        {
            GUINameKey = guiNameKey;
        }

        /// <summary>
        /// Holds a localization key rather than display text; it is also limited to one per class
        /// and is inherited by subclasses.
        /// </summary>
        public string GUINameKey;
    }

    /// <summary>
    /// Атрибут внешнего плагина.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class PluginHasSettingsAttribute : Attribute
    {
        /// <summary>
        /// Отмечает клиентский плагин признаком наличия настроек.
        /// </summary>
        public PluginHasSettingsAttribute()
        { }
    }
}
