using System;
using System.Collections.Generic;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Параметры подключения к устройству
    /// </summary>
    public class ConnectionParameters
    {
        // Поля параметров подключения
        private string address = "127.0.0.1";
        /// <summary>
        /// Only Login and Password can change after construction. Every other value is fixed by the
        /// constructor, which also always replaces the address and device type defaults.
        /// </summary>
        private Guid id;
        private bool isSoundOn;
        private bool isTransmitSoundOn;
        private bool isMultiChannelServer;
        private int channelNum;
        private bool isNarrow;
        private string login;
        private string password;
        private Guid devTypeId = Guid.Empty;
        private bool isCamMDEnabled;
        private bool isPTZ;
        private bool isIOProcessingOn;
        /// <summary>
        /// This field is readonly, so the panoramic mode can be set only in the constructor.
        /// </summary>
        private readonly PanoramicMode panoramicMode;
        private bool isUseHttpProxyServer;

        /// <summary>
        /// Идентификатор устройства
        /// </summary>
        public Guid Id
        {
            get { return id; }
        }

        /// <summary>
        /// Сетевой адрес устройства
        /// </summary>
        public string Address
        {
            get { return address; }
        }

        /// <summary>
        /// надо ли возвращать звуковые кадры
        /// </summary>
        public bool IsSoundOn
        {
            get { return isSoundOn; }
        }

        /// <summary>
        /// Принимает ли камера передачу аудио
        /// </summary>
        public bool IsTransmitSoundOn
        {
            get { return isTransmitSoundOn; }
        }

        /// <summary>
        /// Является ли сервер многоканальным
        /// </summary>
        public bool IsMultiChannelServer
        {
            get { return isMultiChannelServer; }
        }

        /// <summary>
        /// Получить канал
        /// </summary>
        public int ChannelNum
        {
            get { return channelNum; }
        }

        /// <summary>
        /// Является ли панорамная камера узкой
        /// </summary>
        public bool IsNarrow
        {
            get { return isNarrow; }
        }

        /// <summary>
        /// Логин
        /// </summary>
        public string Login
        {
            get { return login; }
            set { login = value; }
        }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Внутренний идентификатор модели устройства
        /// </summary>
        public Guid DevTypeId
        {
            get { return devTypeId; }
        }

        /// <summary>
        /// Включена ли на устройстве встроенная детекция движения
        /// </summary>
        public bool IsCamMDEnabled
        {
            get { return isCamMDEnabled; }
        }

        /// <summary>
        /// Является ли устройство PTZ камерой
        /// </summary>
        public bool IsPTZ
        {
            get { return isPTZ; }
        }

        /// <summary>
        /// Включена ли обработка входов и выходов
        /// </summary>
        public bool IsIOProcessingOn
        {
            get { return isIOProcessingOn; }
        }

        /// <summary>
        /// Параметры панорамного режима камеры
        /// </summary>
        public PanoramicMode PanoramicMode
        {
            get { return panoramicMode; }
        }

        /// <summary>
        /// Использовать ли HTTP прокси-сервер
        /// </summary>
        public bool IsUseHttpProxyServer
        {
            get { return isUseHttpProxyServer; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ip"></param>
        /// <param name="channelNum"></param>
        /// <param name="devTypeId"></param>
        /// <param name="isMultiChannelServer"></param>
        /// <param name="isNarrow"></param>
        /// <param name="isSoundOn"></param>
        /// <param name="isTransmitSoundOn"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <param name="isCamMDEnabled"></param>
        /// <param name="isPTZ"></param>
        /// <param name="isIOProcessingOn"></param>
        /// <param name="isUseHttpProxyServer"></param>
        /// <param name="externalNetworkPorts"></param>
        /// <param name="panoramicMode"></param>
        public ConnectionParameters(Guid id,
                                    string ip,
                                    int channelNum,
                                    Guid devTypeId,
                                    bool isMultiChannelServer,
                                    bool isNarrow,
                                    bool isSoundOn,
                                    bool isTransmitSoundOn,
                                    string login,
                                    string password,
                                    bool isCamMDEnabled,
                                    bool isPTZ,
                                    bool isIOProcessingOn,
                                    bool isUseHttpProxyServer,
                                    Dictionary<int, ExternalNetworkPortInfo> externalNetworkPorts,
                                    PanoramicMode panoramicMode)
        {
            // Many bool parameters sit next to each other, so arguments passed in the wrong order
            // still compile. Callers must keep this exact order, which differs from the field
            // order.
            this.id = id;
            // The ip argument replaces the default address even when it is null.
            this.address = ip;
            this.channelNum = channelNum;
            this.devTypeId = devTypeId;
            this.isMultiChannelServer = isMultiChannelServer;
            this.isNarrow = isNarrow;
            this.isSoundOn = isSoundOn;
            this.isTransmitSoundOn = isTransmitSoundOn;
            // Login and password are stored as given, with no null check.
            this.login = login;
            this.password = password;
            this.isCamMDEnabled = isCamMDEnabled;
            this.isPTZ = isPTZ;
            this.isIOProcessingOn = isIOProcessingOn;
            this.isUseHttpProxyServer = isUseHttpProxyServer;
            // The port storage is built once here from the dictionary. Its setter is private, so
            // callers cannot replace it later.
            this.ExternalNetworkPortStorage = new ExternalNetworkPortStorage(externalNetworkPorts);
            this.panoramicMode = panoramicMode;
        }

        /// <summary>
        /// Внешние порты на устройстве
        /// </summary>
        public ExternalNetworkPortStorage ExternalNetworkPortStorage { get; private set; }
    }
}
