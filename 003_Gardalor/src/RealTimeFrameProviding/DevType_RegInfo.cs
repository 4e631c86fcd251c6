using System;
using System.Collections.Generic;
using Gardalor.Config;
using Gardalor.OutputSound;

namespace Gardalor.RealTimeFrameProviding
{
	/// <summary>
	/// Регистрационная информация о типе устройства
	/// </summary>
	public class DevType_RegInfo
	{
		/// <summary>
		/// GUID устройства (формат 756F4711-1DA7-4De4-8E1E-381728B60EAD)
		/// </summary>
		public Guid DeviceTypeGuid;

        /// <summary>
        /// Альтернативные GUIDы
        /// Из-за слепоты разработчиков в одних прошивках нового типа, который предположительно заменит устройства
        /// работающие по G711 можно встретить GUID устройств G711 вместо G711Vida.
        /// 
        /// </summary>
        public Guid[] DeviceAlternativeGuids;

		/// <summary>
		/// Производитель устройства в свободной форме (например "Arecont Vision")
		/// </summary>
		public string DevTypeBrandName;

		/// <summary>
		/// Модель устройства в свободной форме (например "AV2116IR")
		/// </summary>
		public string DevTypeModelName;

		public CamDiscoveryInfo DiscoveryInfo;
		public DevType_Capabilities	Capabilities;
        public PanoramicMode[] PanoramicModes;
		/// <summary>
		/// Поле обязательно должно быть задано. И не должно быть равно NULL. 
		/// А так же метод не должен возвращать NULL
        /// </summary>
        public SetDeviceParametersDelegate SetDeviceParameters;

		/// <summary>
		/// Поле обязательно должно быть задано. И не должно быть равно NULL
		/// </summary>
        public GetCameraServiceDelegate GetCameraService;

        /// <summary>
        /// Поле обязательно должно быть задано. И не должно быть равно NULL. 
        /// А так же метод не должен возвращать NULL
        /// </summary>
        public GetAdditionalCapabilitiesDelegate GetAdditionalCapabilities;

        /// <summary>
        /// Unlike the delegates above, these members carry no rule that they must be non-null.
        /// </summary>
        public GetOutputSoundCodec GetOutputSoundCodec;

        public GetDeviceFinderDelegate GetDeviceFinder;

        /// <summary>
        /// This list exists on every new instance. ExternalNetworkPortDescriptors, PanoramicModes
        /// and the other reference fields start as null.
        /// </summary>
        public List<VideoResolutions> AvailableResolutions = new List<VideoResolutions>();

        public List<ExternalNetworkPortDescriptor> ExternalNetworkPortDescriptors;

        public OutputSoundCodec SupportedOutputSoundCodec;
	}
}
