// Stand-in for Silverlight's System.Net.Browser.WebRequestCreator, which only Silverlight has.
// It is compiled into the net48 build of CydaTra; the Silverlight build uses the real one.
// ClientHttp hands every request on to the framework's own HttpWebRequest creator. That creator is
// taken directly: WebRequest.CreateDefault would look the scheme up again among the registered
// prefixes, where ConfigLoader registers ClientHttp itself, and so call back here for ever.
namespace System.Net.Browser
{
    public static class WebRequestCreator
    {
        private static readonly IWebRequestCreate ClientHttpCreator = new ClientHttpRequestCreator();

        public static IWebRequestCreate ClientHttp
        {
            get { return ClientHttpCreator; }
        }

        private class ClientHttpRequestCreator : IWebRequestCreate
        {
            private readonly IWebRequestCreate _frameworkHttp = (IWebRequestCreate)Activator.CreateInstance(
                typeof(HttpWebRequest).Assembly.GetType("System.Net.HttpRequestCreator", true), true);

            public WebRequest Create(Uri uri)
            {
                var request = (HttpWebRequest)_frameworkHttp.Create(uri);
                // as in the browser, long-lived frame streams do not hold back other requests to the same server
                request.ServicePoint.ConnectionLimit = 64;
                return request;
            }
        }
    }
}
