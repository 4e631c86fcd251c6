namespace CameraView.Localization {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Localization() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, используемого этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CameraView.Localization.Localization", typeof(Localization).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Скриншот.
        /// </summary>
        public static string ActionScreenshot {
            get {
                return ResourceManager.GetString("ActionScreenshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Архив.
        /// </summary>
        public static string ArchiveContextMenuItemText {
            get {
                return ResourceManager.GetString("ArchiveContextMenuItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Перейти к выбранному времени кадра.
        /// </summary>
        public static string ArchiveGoToTimeFrame {
            get {
                return ResourceManager.GetString("ArchiveGoToTimeFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Воспроизведение назад.
        /// </summary>
        public static string ArchivePlayBack {
            get {
                return ResourceManager.GetString("ArchivePlayBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Воспроизведение вперёд.
        /// </summary>
        public static string ArchivePlayForward {
            get {
                return ResourceManager.GetString("ArchivePlayForward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Скорость..
        /// </summary>
        public static string ArchiveSpeed {
            get {
                return ResourceManager.GetString("ArchiveSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Остановить воспроизведение назад или вперед.
        /// </summary>
        public static string ArchiveStop {
            get {
                return ResourceManager.GetString("ArchiveStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Архив.
        /// </summary>
        public static string ArchiveString {
            get {
                return ResourceManager.GetString("ArchiveString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Соотношение сторон.
        /// </summary>
        public static string AspectRatio {
            get {
                return ResourceManager.GetString("AspectRatio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Сохранить пропорции.
        /// </summary>
        public static string AutoRatioRadioButtonText {
            get {
                return ResourceManager.GetString("AutoRatioRadioButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Автоматически.
        /// </summary>
        public static string AutoSelectGridText {
            get {
                return ResourceManager.GetString("AutoSelectGridText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Буфер:.
        /// </summary>
        public static string BufferingStatString {
            get {
                return ResourceManager.GetString("BufferingStatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Буферизация видео.
        /// </summary>
        public static string BufferingStatusString {
            get {
                return ResourceManager.GetString("BufferingStatusString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Отмена.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Изменить язык.
        /// </summary>
        public static string ChangeLanguageString {
            get {
                return ResourceManager.GetString("ChangeLanguageString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Очистить всё.
        /// </summary>
        public static string ClearAll {
            get {
                return ResourceManager.GetString("ClearAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Свернуть всё.
        /// </summary>
        public static string CollapseAllTooltip {
            get {
                return ResourceManager.GetString("CollapseAllTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Ошибка подключения.
        /// </summary>
        public static string ConnectionError {
            get {
                return ResourceManager.GetString("ConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Размер контейнера:.
        /// </summary>
        public static string ContainerSizeString {
            get {
                return ResourceManager.GetString("ContainerSizeString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Отображается кадров в секунду:.
        /// </summary>
        public static string DisplayingStatString {
            get {
                return ResourceManager.GetString("DisplayingStatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Включить кодек H.264.
        /// </summary>
        public static string EnableH264 {
            get {
                return ResourceManager.GetString("EnableH264", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Конец.
        /// </summary>
        public static string EndOfArchiveString {
            get {
                return ResourceManager.GetString("EndOfArchiveString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Развернуть всё.
        /// </summary>
        public static string ExpandAllTooltip {
            get {
                return ResourceManager.GetString("ExpandAllTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной На весь экран.
        /// </summary>
        public static string FillRatioRadioButtonText {
            get {
                return ResourceManager.GetString("FillRatioRadioButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Частота кадров:.
        /// </summary>
        public static string FrameRate {
            get {
                return ResourceManager.GetString("FrameRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Следующие выбранные каналы находятся в режиме «Сохранение кадра с камеры» и требуют лицензии для полноэкранного воспроизведения:\n{0}.
        /// </summary>
        public static string FrameRateWarning {
            get {
                return ResourceManager.GetString("FrameRateWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Полноэкранный режим.
        /// </summary>
        public static string FullScreenModeContextMenuItemText {
            get {
                return ResourceManager.GetString("FullScreenModeContextMenuItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 1 канал.
        /// </summary>
        public static string GridType1 {
            get {
                return ResourceManager.GetString("GridType1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 10 каналов.
        /// </summary>
        public static string GridType10 {
            get {
                return ResourceManager.GetString("GridType10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 100 каналов.
        /// </summary>
        public static string GridType100 {
            get {
                return ResourceManager.GetString("GridType100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 12 каналов.
        /// </summary>
        public static string GridType12 {
            get {
                return ResourceManager.GetString("GridType12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 13 каналов.
        /// </summary>
        public static string GridType13 {
            get {
                return ResourceManager.GetString("GridType13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 16 каналов.
        /// </summary>
        public static string GridType16 {
            get {
                return ResourceManager.GetString("GridType16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 2 канала.
        /// </summary>
        public static string GridType2 {
            get {
                return ResourceManager.GetString("GridType2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 20 каналов.
        /// </summary>
        public static string GridType20 {
            get {
                return ResourceManager.GetString("GridType20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 24 канала.
        /// </summary>
        public static string GridType24 {
            get {
                return ResourceManager.GetString("GridType24", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 25 каналов.
        /// </summary>
        public static string GridType25 {
            get {
                return ResourceManager.GetString("GridType25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 36 каналов.
        /// </summary>
        public static string GridType36 {
            get {
                return ResourceManager.GetString("GridType36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 4 канала.
        /// </summary>
        public static string GridType4 {
            get {
                return ResourceManager.GetString("GridType4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 6 каналов.
        /// </summary>
        public static string GridType6 {
            get {
                return ResourceManager.GetString("GridType6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 64 канала.
        /// </summary>
        public static string GridType64 {
            get {
                return ResourceManager.GetString("GridType64", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 7 каналов.
        /// </summary>
        public static string GridType7 {
            get {
                return ResourceManager.GetString("GridType7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 8 каналов.
        /// </summary>
        public static string GridType8 {
            get {
                return ResourceManager.GetString("GridType8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 9 каналов.
        /// </summary>
        public static string GridType9 {
            get {
                return ResourceManager.GetString("GridType9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Свернуть канал.
        /// </summary>
        public static string HideChannelMenuItemText {
            get {
                return ResourceManager.GetString("HideChannelMenuItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Изображения (JPEG, TIFF, PNG)|*.jpg;*.jpeg;*.tif;*.tiff;*.png.
        /// </summary>
        public static string ImageFilesFilter {
            get {
                return ResourceManager.GetString("ImageFilesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Неправильное имя пользователя или пароль!.
        /// </summary>
        public static string IncorrectLogin {
            get {
                return ResourceManager.GetString("IncorrectLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Вход.
        /// </summary>
        public static string LoginButtonText {
            get {
                return ResourceManager.GetString("LoginButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Выйти.
        /// </summary>
        public static string LogOutButtonToolTip {
            get {
                return ResourceManager.GetString("LogOutButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной 840(+27)-Устройство не зарегистрировано в разделе \"Мобильные устройства\" системы или не получен доступ к этому устройству.
        /// </summary>
        public static string MobileDenied {
            get {
                return ResourceManager.GetString("MobileDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Нет подключения!.
        /// </summary>
        public static string NoConnectionText {
            get {
                return ResourceManager.GetString("NoConnectionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Организация {0}.
        /// </summary>
        public static string OrganizationName {
            get {
                return ResourceManager.GetString("OrganizationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Пароль:.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Разрешение: {0}x{1}.
        /// </summary>
        public static string PictureResolutionString {
            get {
                return ResourceManager.GetString("PictureResolutionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Установка событий сигнализации со звуком.
        /// </summary>
        public static string PlaySound {
            get {
                return ResourceManager.GetString("PlaySound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Предопределенные наборы сетки:.
        /// </summary>
        public static string PresetsText {
            get {
                return ResourceManager.GetString("PresetsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Принято кадров в секунду:.
        /// </summary>
        public static string ReceivingStatString {
            get {
                return ResourceManager.GetString("ReceivingStatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Отправка запроса.
        /// </summary>
        public static string RequestingStreamStatusString {
            get {
                return ResourceManager.GetString("RequestingStreamStatusString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Сохранить настройки.
        /// </summary>
        public static string SaveSettingsButtonText {
            get {
                return ResourceManager.GetString("SaveSettingsButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Поиск каналов по всем объектам....
        /// </summary>
        public static string SearchChannels {
            get {
                return ResourceManager.GetString("SearchChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Выбрать всё.
        /// </summary>
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Выбрать другой канал.
        /// </summary>
        public static string SelectChannelMenuItemText {
            get {
                return ResourceManager.GetString("SelectChannelMenuItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Выбранные каналы:.
        /// </summary>
        public static string SelectChannelsText {
            get {
                return ResourceManager.GetString("SelectChannelsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Выбор канала.
        /// </summary>
        public static string SelectChannelWindowsTitle {
            get {
                return ResourceManager.GetString("SelectChannelWindowsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Выберите предустановку:.
        /// </summary>
        public static string SelectPreset {
            get {
                return ResourceManager.GetString("SelectPreset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Настройки.
        /// </summary>
        public static string SettingsButtonTooltip {
            get {
                return ResourceManager.GetString("SettingsButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Настройки.
        /// </summary>
        public static string SettingsWindowsTitle {
            get {
                return ResourceManager.GetString("SettingsWindowsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Показывать отладочную информацию.
        /// </summary>
        public static string ShowDebugInfo {
            get {
                return ResourceManager.GetString("ShowDebugInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Время кадра:.
        /// </summary>
        public static string TimestampStatString {
            get {
                return ResourceManager.GetString("TimestampStatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Оригинальные пропорции.
        /// </summary>
        public static string UniformRatioRadioButtonText {
            get {
                return ResourceManager.GetString("UniformRatioRadioButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Пользователь:.
        /// </summary>
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, аналогичной Live.
        /// </summary>
        public static string WatchString {
            get {
                return ResourceManager.GetString("WatchString", resourceCulture);
            }
        }
    }
}
