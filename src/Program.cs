/*
 * Fetches one URL through a proxy that takes credentials, and prints the response body to the
 * console. Main reads five positional arguments (target, user name, password, proxy address,
 * timeout in seconds) and hands them to getHtml, which returns the body or an empty string.
 */
using System;
using System.IO;
using System.Net;

namespace SelroRo
{
    internal class Program
    {
        private static bool _running = true;

        private static void Main(string[] args)
        {
            // Fewer than five arguments ends the program silently.
            if (args.Length < 5)
                return;

            var targetURI = args[0];
            var userName = args[1];
            var password = args[2];
            var proxyServer = args[3];
            // A non-numeric value throws here, before getHtml's try block.
            var timeOutInSeconds = Convert.ToInt16(args[4]);

            getHtml(targetURI, userName, password, proxyServer, timeOutInSeconds);
        }

        public static string getHtml(string url, string Username, string Password, string PROXY_DNS, int timeout)
        {
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var request = (HttpWebRequest) WebRequest.Create(url);
            // Seconds to milliseconds, e.g. 30 becomes 30000.
            request.Timeout = timeout*1000;
            var proxy = new WebProxy(new Uri(PROXY_DNS))
            {
                Credentials = new NetworkCredential(Username, Password)
            };

            request.Proxy = proxy;
            try
            {
                using var response = request.GetResponse();
                using var responseStream = response.GetResponseStream();
                if (responseStream == null)
                    return "";
                using var reader = new StreamReader(responseStream);
                var retString = reader.ReadToEnd();
                Console.WriteLine(retString);
                return retString;
            }
            catch (Exception exp)
            {
                // Timeouts and HTTP error statuses land here too and, like a null stream, yield an
                // empty string.
                Console.WriteLine(exp.Message);
                return "";
            }
        }
    }
}
