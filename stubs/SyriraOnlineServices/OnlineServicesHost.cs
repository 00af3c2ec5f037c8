using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace SyriraOnlineServices
{
    /// <summary>
    /// Listens on a localhost port and hands each request to the service its path names.
    /// </summary>
    public class OnlineServicesHost
    {
        #region Members
        private readonly HttpListener mListener = new HttpListener();
        private readonly LicensingService mLicensing = new LicensingService();
        private readonly InvitationService mInvitations = new InvitationService();
        private readonly OrganizationService mOrganizations = new OrganizationService();
        private readonly string mReleasesFolder;
        #endregion

        #region Life cycle
        public OnlineServicesHost(int port, string releasesFolder)
        {
            mReleasesFolder = releasesFolder;
            mListener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public void Start()
        {
            mListener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Listen()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try { context = mListener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }
        #endregion

        #region Routing
        private void Handle(HttpListenerContext context)
        {
            try
            {
                var path = context.Request.Url.AbsolutePath.Trim('/');
                if (path.StartsWith("releases/", StringComparison.Ordinal))
                {
                    ServeReleaseFile(context.Response, path == "releases/manifest" ? "manifest.json" : path.Substring("releases/files/".Length));
                    return;
                }

                JObject request;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request = JObject.Parse(reader.ReadToEnd());

                int status;
                var answer = Answer(path, request, out status);
                WriteJson(context.Response, status, answer);
            }
            catch (Exception ex)
            {
                // A body that is no JSON object, or lacks what the service needs, is the sender's fault.
                WriteJson(context.Response, 400, new JObject { ["Error"] = ex.Message });
            }
        }

        private object Answer(string path, JObject request, out int status)
        {
            status = 200;
            switch (path)
            {
                case "licensing/sync":
                case "licensing/activate":
                case "licensing/confirm":
                case "licensing/release":
                    status = 403;
                    return mLicensing.Refuse(path, request);
                case "invites/send": return mInvitations.Send(request);
                case "invites/status": return mInvitations.Status(request);
                case "invites/respond": return mInvitations.Respond(request, out status);
                case "organization/sync": return mOrganizations.Sync(request);
                default:
                    status = 404;
                    return new JObject { ["Error"] = "No service at " + path };
            }
        }
        #endregion

        #region Answers
        private void ServeReleaseFile(HttpListenerResponse response, string fileName)
        {
            // Only a plain file name inside the releases folder is served.
            var file = mReleasesFolder == null ? null : Path.Combine(mReleasesFolder, Path.GetFileName(fileName));
            if (file == null || !File.Exists(file))
            {
                WriteJson(response, 404, new JObject { ["Error"] = "No such release file" });
                return;
            }

            using (var source = File.OpenRead(file))
            {
                response.ContentLength64 = source.Length;
                source.CopyTo(response.OutputStream);
            }
            response.Close();
        }

        private static void WriteJson(HttpListenerResponse response, int status, object answer)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            response.StatusCode = status;
            response.ContentType = "application/json";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
        #endregion
    }
}
