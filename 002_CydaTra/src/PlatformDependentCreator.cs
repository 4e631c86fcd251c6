/*
 * Process-wide singleton that hands out the utils, config loader and BrirarelManager objects
 * through three factories, all fixed in the private constructor. It also keeps a registry from
 * interface type to realization types. GetRealization creates a new instance of the first type
 * registered for an interface through Activator.CreateInstance, so registered types need a public
 * parameterless constructor.
 */
using CydaTra.BrirarelManagerFiles;
using CydaTra.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CydaTra
{
    public class PlatformDependentCreator
    {
        private static readonly PlatformDependentCreator ThisInstance = new PlatformDependentCreator();

        /// <summary>
        /// Each interface type maps to its realization types in the order they were registered.
        /// </summary>
        private readonly Dictionary<Type, List<Type>> _ifacesRealizationsDict = new Dictionary<Type, List<Type>>();
        
        private PlatformDependentCreator()
        {
            _utilsFactory = new WebSlUtilsFactory();
            _configLoaderFactory = new ConfigLoaderFactory();
            _brirarelManagerFactory = new MultyServerBrirarelManagerFactory();
        }

        public static PlatformDependentCreator Instance
        {
            get { return ThisInstance; }
        }

        private readonly IUtilsFactory _utilsFactory;

        private readonly IConfigLoaderFactory _configLoaderFactory;

        private readonly IBrirarelManagerFactory _brirarelManagerFactory;

        public IUtils GetUtils()
        {
            return _utilsFactory.GetUtils();
        }

        public IConfigLoader GetConfigLoader()
        {
            return _configLoaderFactory.GetConfigLoader();
        }

        public BrirarelManager GetBrirarelManager()
        {
            return _brirarelManagerFactory.GetBrirarelManager();
        }

        public void RegisterInterfaceRealization(Type ifaceType, Type realizationType)
        {
            if (!_ifacesRealizationsDict.ContainsKey(ifaceType))
            {
                _ifacesRealizationsDict.Add(ifaceType, new List<Type>());
            }
            // Registering the same pair twice throws; the same realization may still be registered
            // under several interfaces.
            if (_ifacesRealizationsDict[ifaceType].Contains(realizationType))
            {
                throw new Exception("Реализация интерфейса уже зарегистрирована. jkhfawiuw3hgwkj");
            }
            _ifacesRealizationsDict[ifaceType].Add(realizationType);
        }


        /// <summary>
        /// Returns a new object on each call, or null if nothing is registered; the as cast also
        /// gives null if the registered type does not implement T.
        /// </summary>
        public T GetRealization<T>() where T : class
        {
            if (_ifacesRealizationsDict.ContainsKey(typeof(T)))
	        {
                foreach (var type in _ifacesRealizationsDict[typeof(T)])
                {
                    return Activator.CreateInstance(type) as T;
                }
	        }
            return null;
        }
    }
}
