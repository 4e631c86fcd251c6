/*
 * Issues an asynchronous HTTP GET through the Silverlight client HTTP stack and hands the whole
 * response body, read as text, to a callback.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Browser;

namespace CydaTra.Utils
{
    /// <summary>
    /// Асинхронный GET-запрос: ответ сервера текстом, null при ошибке
    /// </summary>
    internal static class WebGet
    {
        public static void Start(Uri uri, Action<string> onAnswer)
        {
            var request = (HttpWebRequest)WebRequestCreator.ClientHttp.Create(uri);
            // The lambda runs when the request completes, not on the caller's thread, so Start
            // returns before any answer exists.
            request.BeginGetResponse(ar =>
            {
                // It stays null when the request or reading fails; onAnswer is called either way.
                string answer = null;
                try
                {
                    using (WebResponse response = request.EndGetResponse(ar))
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        answer = reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    SLogger.LogException(ex);
                }
                // Exceptions thrown by the callback are logged here so they do not escape the
                // asynchronous completion.
                try
                {
                    onAnswer(answer);
                }
                catch (Exception ex)
                {
                    SLogger.LogException(ex);
                }
            }, null);
        }
    }
}
