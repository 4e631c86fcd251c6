/*
 * Looks up external port settings by key and returns a default for any key it does not hold.
 */
using System;
using System.Collections.Generic;

namespace Gardalor.RealTimeFrameProviding
{
	[Serializable]
	public class ExternalNetworkPortInfo
	{
		public int PortValue { get; private set; }
		public bool IsExternallyDefined { get; private set; }
		
		public ExternalNetworkPortInfo(int portValue, bool isExternallyDefined)
		{
			PortValue = portValue;
			IsExternallyDefined = isExternallyDefined;
		}
	}
	
	public class ExternalNetworkPortStorage
	{
		private readonly Dictionary<int, ExternalNetworkPortInfo> _externalNetworkPorts;
		
		/// <summary>
		/// For a key such as 8080 that is not in the dictionary, this returns a new (8080, false)
		/// object and does not store it.
		/// </summary>
		public ExternalNetworkPortInfo this[int portKey]
		{
			get
			{
				if (!_externalNetworkPorts.ContainsKey(portKey))
				{
					return new ExternalNetworkPortInfo(portKey, false);
				}

				return _externalNetworkPorts[portKey];
			}
		}

		/// <summary>
		/// Stores the caller's dictionary itself, so the caller's later changes show up here.
		/// </summary>
		public ExternalNetworkPortStorage(Dictionary<int, ExternalNetworkPortInfo> externalNetworkPorts)
		{
			_externalNetworkPorts = externalNetworkPorts;
		}
	}
}
