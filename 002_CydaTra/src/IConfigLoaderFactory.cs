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
            return new WebClientConfugLoader();
        }
    }

    internal class WinPhoneConfigLoaderFactory : IConfigLoaderFactory
    {
        public IConfigLoader GetConfigLoader()
        {
            return new WinPhoneConfugLoader();
        }
    }
}
