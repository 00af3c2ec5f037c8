using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Syrira.Applications.ControlCenter3.Core.Managers.OnlineServices
{
    /// <summary>
    /// Talks JSON over HTTP to the product's online services (licences, invitations, organisation
    /// statistics, releases) at the base address of the setting SyriraOnlineServicesAddress.
    /// </summary>
    public static class SyriraOnlineServicesClient
    {
        #region Addresses
        public static Uri BaseAddress()
        {
            return new Uri(SyriraSettings.Read("SyriraOnlineServicesAddress", "http://localhost:8490/"));
        }

        /// <summary>
        /// A full address stays as it is; a relative one is taken under the base address.
        /// </summary>
        public static Uri AddressOf(string relativeOrFullAddress)
        {
            return new Uri(BaseAddress(), relativeOrFullAddress);
        }
        #endregion

        #region Requests
        public static bool TryPost<T>(string path, object request, out T answer, out string error) where T : class
        {
            return TrySend("POST", path, request, out answer, out error);
        }

        public static bool TryGet<T>(string path, out T answer, out string error) where T : class
        {
            return TrySend("GET", path, null, out answer, out error);
        }

        /// <summary>
        /// An answer is read whatever its status, since a service that refuses (the licence server
        /// answers 403) says why in its body; a body that only carries an error fails the request.
        /// </summary>
        private static bool TrySend<T>(string method, string path, object request, out T answer, out string error) where T : class
        {
            answer = null;
            error = null;
            try
            {
                var web = (HttpWebRequest)WebRequest.Create(AddressOf(path));
                web.Method = method;
                web.Timeout = 15000;
                if (request != null)
                {
                    web.ContentType = "application/json";
                    var body = Encoding.UTF8.GetBytes(request.JsonSerialize());
                    using (var stream = web.GetRequestStream())
                        stream.Write(body, 0, body.Length);
                }

                string text;
                var succeeded = true;
                try
                {
                    using (var response = web.GetResponse())
                        text = ReadAll(response);
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    succeeded = false;
                    using (ex.Response)
                        text = ReadAll(ex.Response);
                }

                var serviceError = succeeded ? null : text.JsonDeserialize<OnlineServiceError>();
                if (serviceError != null && !string.IsNullOrWhiteSpace(serviceError.Error))
                {
                    error = serviceError.Error;
                    return false;
                }

                answer = text.JsonDeserialize<T>();
                if (answer == null)
                    error = "The online services gave an answer that can't be read.";
            }
            catch (WebException ex)
            {
                error = "The online services can't be reached ({0}).".SafeFormat(ex.Message);
            }
            return answer != null;
        }

        private static string ReadAll(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private class OnlineServiceError
        {
            public string Error { get; set; }
        }
        #endregion
    }
}
