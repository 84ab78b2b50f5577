// Stand-in for the online webgame server: hosts WebgameService (SOAP over BasicHttpBinding, the binding
// of the client section in Wordwall.exe.config) and the pupils' API on the next port (Mono's HttpListener
// does not share a port with the service host).
using System;
using System.ServiceModel;

namespace MILATOR.Webgames.Server
{
    /// <summary>
    /// The stand-in server: the service for the teacher's program under {base}webgame and the pupils'
    /// JSON API under play/ on the port after the base's.
    /// </summary>
    public class WebgameServer : IDisposable
    {
        private readonly string baseAddress;
        private ServiceHost host;
        private PupilListener pupils;

        public WebgameServer(string baseAddress)
        {
            this.baseAddress = baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/";
            UriBuilder pupilAddress = new UriBuilder(this.baseAddress) { Path = "play/" };
            pupilAddress.Port++;
            PupilAddress = pupilAddress.Uri.ToString();
            Sessions = new SessionStore(PupilAddress);
        }

        /// <summary>
        /// Gets the sessions this server holds.
        /// </summary>
        public SessionStore Sessions { get; private set; }

        public string ServiceAddress
        {
            get { return baseAddress + "webgame"; }
        }

        public string PupilAddress { get; private set; }

        public void Start()
        {
            host = new ServiceHost(new WebgameService(Sessions));
            host.AddServiceEndpoint(typeof(MILATOR.Webgames.Services.IWebgameService), new BasicHttpBinding() { MaxReceivedMessageSize = 4194304 }, new Uri(ServiceAddress));
            host.Open();

            pupils = new PupilListener(Sessions, PupilAddress);
            pupils.Start();
        }

        public void Dispose()
        {
            if (pupils != null)
            {
                pupils.Stop();
                pupils = null;
            }

            if (host != null)
            {
                host.Close();
                host = null;
            }
        }
    }
}
