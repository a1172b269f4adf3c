using System;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using CalnoVia.Utility;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// Asks a web address for its text: at once, or in the background with a handler of the answer.
    /// A failed request answers an empty string.
    /// </summary>
    public static class HttpRequest
    {
        private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        public static string Get(string url)
        {
            return Task.Run(() => GetTextAsync(url)).GetAwaiter().GetResult();
        }

        /// <summary>Calls <paramref name="responseHandler"/> with the answer on the caller's thread (when it has a message loop).</summary>
        public static async void GetAsync(string url, Action<string> responseHandler)
        {
            string response = await GetTextAsync(url);
            responseHandler(response);
        }

        private static async Task<string> GetTextAsync(string url)
        {
            try
            {
                using var client = new WebClient();
                return await client.DownloadStringTaskAsync(url).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is WebException || ex is ArgumentException || ex is NotSupportedException)
            {
                log.Warn("Request '{0}' failed: {1}", url, ex.Message);
                return string.Empty;
            }
        }
    }
}
