/*
 * Each factory picks the loader for one platform: ConfigLoaderFactory returns one that sends
 * whoami=webclient, WinPhoneConfigLoaderFactory one that sends whoami=winphone, and every call
 * creates a new instance.
 */
namespace CydaTra
{
    internal interface IConfigLoaderFactory
    {
        IConfigLoader GetConfigLoader();
    }

    internal class ConfigLoaderFactory : IConfigLoaderFactory
    {
        public IConfigLoader GetConfigLoader()
        {
            return new WebClientConfigLoader();
        }
    }

    internal class WinPhoneConfigLoaderFactory : IConfigLoaderFactory
    {
        public IConfigLoader GetConfigLoader()
        {
            return new WinPhoneConfigLoader();
        }
    }
}
