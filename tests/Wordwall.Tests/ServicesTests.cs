/*
 * Checks how KeyHelper classifies and validates key strings, then runs the WordwallService program
 * and WordwallClient in a separate AppDomain. StartStandIn picks a free loopback port and writes
 * an image folder and a config file that point the client endpoint and the image search at that
 * port. It then creates the domain with that config and starts the service through a ServiceProbe.
 * ServiceProbe is marshalled by reference, so the tests call it from their own domain while the
 * client and the service thread run in the new one. Uploads are plain JSON POSTs from WebClient;
 * search, fetch and image search go through WordwallClient or ImageSearchHelper.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MILATOR.Wordwall.Application.YQL;
using MILATOR.Wordwall.Services;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// Wordwall.Services: key forms and checksums, and the WCF client and the program's image search
    /// against the web service stand-in (stubs/WordwallService) on loopback. WordwallClient and
    /// ImageSearchHelper read their addresses from the config file as the program does, so they run
    /// in an AppDomain given such a file.
    /// </summary>
    public class ServicesTests
    {
        [Fact]
        public void KeyHelperTellsKeyKindsApartAndRejectsFailedChecksums()
        {
            // The kind is decided by the form of the string, as the cases show. A stray letter in
            // a digits-only key, or a non-hex letter such as "g", gives Unknown.
            Assert.Equal(KeyTypeEnum.Viewer, KeyHelper.GetKeyType(" - "));
            Assert.Equal(KeyTypeEnum.Wordwall1, KeyHelper.GetKeyType("123-456-789"));
            Assert.Equal(KeyTypeEnum.Wordwall1, KeyHelper.GetKeyType("12345678"));
            Assert.Equal(KeyTypeEnum.Unknown, KeyHelper.GetKeyType("12345678a"));
            Assert.Equal(KeyTypeEnum.Wordwall2, KeyHelper.GetKeyType("0A1B-2C3D-4E"));
            Assert.Equal(KeyTypeEnum.Unknown, KeyHelper.GetKeyType("0a1b2c3d4g"));
            Assert.Equal(KeyTypeEnum.Unknown, KeyHelper.GetKeyType("abc123de1012345678"));

            // A key of a known form is still rejected when its checksum fails, and an empty key is
            // rejected.
            Assert.False(KeyHelper.ValidateKey("123456789"));
            Assert.False(KeyHelper.ValidateKey("0a1b2c3d4e"));
            Assert.False(KeyHelper.ValidateKey(string.Empty));
        }

        [Fact]
        public void ASharedActivityIsFoundFetchedAndItsFileDownloaded()
        {
            ServiceProbe probe = StartStandIn();
            // The password is passed through SecurityHelper.Salt before registering, and the
            // returned user id is used for the upload and the fetch.
            int userId = probe.Register("pat@school.example", SecurityHelper.Salt("secret"));
            // 2 MB: its upload body is larger than a JSON reader's 2 MB default
            byte[] file = new byte[2 * 1024 * 1024];
            // Seed 1 gives the same bytes on every run; they are compared byte for byte after the
            // download.
            new Random(1).NextBytes(file);
            int activityId = Upload(probe.Port, userId, "Cats and dogs", "Pets quiz", file);
            // A second activity, so the search for "dogs" has one to leave out.
            Upload(probe.Port, userId, "Planets", "Solar system", new byte[1]);

            // Only the first activity matches, flattened by ServiceProbe.Search to id, title and
            // description.
            Assert.Equal(new[] { activityId + "|Cats and dogs|Pets quiz" }, probe.Search("dogs"));
            // The message inspector's record shows that the query went out in the request URL.
            Assert.Contains("/wordwall/activity/search/?query=dogs", probe.LastRequest);

            string[] activity = probe.Fetch(activityId, userId);
            // Subject ids come back in the order they were uploaded, [2,1].
            Assert.Equal(new[] { "Cats and dogs", "2|1" }, activity.Take(2));
            // ServiceManager.DownloadActivity fetches the file at ActivityUrl the same way
            using (WebClient web = new WebClient())
            {
                // activity[2] is ActivityUrl, and the file behind it must equal the uploaded
                // bytes.
                Assert.Equal(file, web.DownloadData(activity[2]));
            }
        }

        [Fact]
        public void ImageSearchListsThePicturesNamedForTheWordsAndTheirAddressesFetch()
        {
            ServiceProbe probe = StartStandIn("red apple.png", "pear.png");
            // The space in the file name is escaped as %20 in the address, and the listed title
            // drops the ".png" extension.
            string url = "http://127.0.0.1:" + probe.Port + "/files/images/red%20apple.png";
            Assert.Equal(new[] { "red apple|" + url }, probe.SearchImages("apple"));
            using (WebClient web = new WebClient())
            {
                // Each picture file holds its own name as text, so the download proves that the
                // address reaches the right file.
                Assert.Equal("red apple.png", web.DownloadString(url));
            }
        }

        /// <summary>
        /// The upload as the client's POST sends it (Mono's WCF client cannot send wrapped POST
        /// bodies).
        /// </summary>
        private static int Upload(int port, int userId, string title, string description, byte[] file)
        {
            // The JSON is built by string concatenation without escaping, so titles and
            // descriptions passed here must hold no quotes or backslashes. The file travels as
            // Base64 in the "activity" field.
            string body = "{\"activityGuid\":\"" + Guid.NewGuid() + "\",\"userId\":" + userId + ",\"title\":\"" + title + "\",\"description\":\"" + description +
                "\",\"localeId\":2057,\"appVersion\":\"1.0.0.0\",\"templateId\":5,\"ageBandIds\":[1],\"subjectIds\":[2,1],\"activity\":\"" + Convert.ToBase64String(file) + "\",\"screen\":\"\",\"securityToken\":\"\"}";
            using (WebClient web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The response body is parsed as the new activity's id.
                return int.Parse(web.UploadString("http://127.0.0.1:" + port + "/wordwall/activity/upload/", body));
            }
        }

        private static ServiceProbe StartStandIn(params string[] pictures)
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so that the service can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            // The folder and the config file carry the port in their names, so runs on different
            // ports keep apart.
            string images = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wordwall-images-" + port)).FullName;
            foreach (string picture in pictures)
            {
                File.WriteAllText(Path.Combine(images, picture), picture);
            }

            string config = Path.Combine(Path.GetTempPath(), "wordwall-services-" + port + ".config");
            // The config sets ImageSearchUrl for ImageSearchHelper and the client endpoint at
            // /wordwall with webHttp and the message inspector. It raises the message and string
            // limits to 64 MB (67108864 = 64 * 1024 * 1024) so that the 2 MB activity fits.
            File.WriteAllText(config,
                "<configuration><appSettings><add key=\"ImageSearchUrl\" value=\"http://127.0.0.1:" + port + "/images/search?\"/></appSettings><system.serviceModel>" +
                "<extensions><behaviorExtensions><add name=\"serviceMessageInspector\" type=\"MILATOR.Wordwall.Services.ServiceMessageInspectorBehavior, Wordwall.Services\"/></behaviorExtensions></extensions>" +
                "<bindings><webHttpBinding><binding name=\"b\" maxReceivedMessageSize=\"67108864\"><readerQuotas maxStringContentLength=\"67108864\"/></binding></webHttpBinding></bindings>" +
                "<behaviors><endpointBehaviors><behavior name=\"r\"><webHttp/><serviceMessageInspector/></behavior></endpointBehaviors></behaviors>" +
                "<client><endpoint address=\"http://127.0.0.1:" + port + "/wordwall\" binding=\"webHttpBinding\" bindingConfiguration=\"b\" behaviorConfiguration=\"r\" contract=\"MILATOR.Wordwall.Services.IWordwallService\"/></client>" +
                "</system.serviceModel></configuration>");

            // The test assembly's folder is the new domain's base, and the service executable is
            // found four levels up from it.
            string bin = Path.GetDirectoryName(typeof(ServicesTests).Assembly.Location);
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = config };
            AppDomain domain = AppDomain.CreateDomain("services-" + port, null, setup);
            // Mono seeks the configured contract in load order and stops at an assembly with WPF types.
            domain.Load(typeof(WordwallClient).Assembly.GetName());
            // Returns a proxy to a ServiceProbe that lives in the new domain.
            ServiceProbe probe = (ServiceProbe)domain.CreateInstanceAndUnwrap(typeof(ServiceProbe).Assembly.FullName, typeof(ServiceProbe).FullName);
            probe.Start(Path.GetFullPath(Path.Combine(bin, "../../../../stubs/WordwallService/bin/Debug/WordwallService.exe")), port, images);
            return probe;
        }
    }

    /// <summary>
    /// Runs the stand-in and WordwallClient inside the AppDomain that has the endpoint config.
    /// </summary>
    public class ServiceProbe : MarshalByRefObject
    {
        /// <summary>
        /// Set by Start inside the new domain and read by the tests through the proxy.
        /// </summary>
        public int Port { get; private set; }

        public void Start(string standIn, int port, string images)
        {
            Port = port;
            // Main is found by reflection and runs on a background thread, so it does not keep the
            // process alive after the tests. It gets the port and the image folder as arguments.
            MethodInfo main = Assembly.LoadFrom(standIn).GetType("MILATOR.Wordwall.Stubs.WordwallService.Program").GetMethod("Main");
            Thread thread = new Thread(() => main.Invoke(null, new object[] { new[] { "--port", port.ToString(), "--images", images } })) { IsBackground = true };
            thread.Start();
            // Tries to connect up to 100 times, 50 ms apart, about five seconds in all. It returns
            // at the first connection, and after the last try it returns without one.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (TcpClient tcp = new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// What the config-attached message inspector recorded last, for the connection error log
        /// </summary>
        public string LastRequest
        {
            // Reads the inspector's Request value in this domain, where the client made its calls.
            get { return ServiceMessageInspector.Request; }
        }

        public int Register(string email, string hashedPassword)
        {
            return Call(c => c.RequestUserRegister(email, hashedPassword, 2057, "machine", 0, null));
        }

        public string[] Search(string query)
        {
            ActivitySearchResponse response = Call(c => c.RequestActivitySearch(query, 0, 0, 0, 0, 0, 1, 0, 0));
            // Each result is flattened to "id|title|description" so the test compares plain
            // strings.
            return response.Items.Select(i => i.ActivityId + "|" + i.Title + "|" + i.Description).ToArray();
        }

        public string[] Fetch(int activityId, int userId)
        {
            ActivityResponse response = Call(c => c.RequestActivity(activityId, userId, 1, SourceEnum.SearchLink));
            // The subject ids are joined with "|", and the file address is the third element.
            return new[] { response.Title, string.Join("|", response.SubjectIds), response.ActivityUrl };
        }

        /// <summary>
        /// The program's image search (the editor's content search box), reading its address from the config file
        /// </summary>
        public string[] SearchImages(string words)
        {
            // Medium size and 0 are passed through to DoSearch. Each picture comes back as
            // "title|address".
            return new ImageSearchHelper().DoSearch(words, ImageSizeEnum.Medium, 0).Select(i => i.Title + "|" + i.Url).ToArray();
        }

        private static T Call<T>(Func<WordwallClient, T> call)
        {
            // Each call gets its own client, which is disposed when the call returns or throws.
            using (WordwallClient client = new WordwallClient())
            {
                return call(client);
            }
        }
    }
}
