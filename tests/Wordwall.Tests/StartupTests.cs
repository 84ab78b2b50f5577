using System;
using System.IO;
using System.Reflection;
using System.Threading;
using MILATOR.Wordwall.Application;
using Xunit;

namespace MILATOR.Wordwall.Tests
{
    /// <summary>
    /// Runs alone: registry.xml is looked for in the current directory, which is the whole process's.
    /// </summary>
    [CollectionDefinition("StartupTests", DisableParallelization = true)]
    public class StartupTestsCollection
    {
    }

    /// <summary>
    /// Wordwall.exe start-up: the settings it reads from registry.xml before anything else (licence
    /// key, locale, proxy) and the single-instance hand-off. The rest of the start is WPF and is
    /// followed through the code instead.
    /// </summary>
    [Collection("StartupTests")]
    public class StartupTests
    {
        [Fact]
        public void RegistryXmlSettingsAreReadFromEveryElementAndAMissingOneFallsBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ww-startup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "registry.xml"),
                "<settings>\r\n  <proxy Proxy_Address=\"http://127.0.0.1:3128\" Proxy_Password=\"pencil42\" />\r\n  <licence App_Key=\"123-456-789\" />\r\n  <locale Locale_Lcid=\"1036\" />\r\n</settings>");
            string oldDirectory = Directory.GetCurrentDirectory();
            FieldInfo dictionary = typeof(SettingsManager).GetField("registryXmlDictionary", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                Directory.SetCurrentDirectory(folder);
                dictionary.SetValue(null, null);

                Assert.Equal("http://127.0.0.1:3128", SettingsManager.ProxyAddress);
                Assert.Equal(1036, SettingsManager.LocaleId);
                Assert.Equal("123-456-789", SettingsManager.AppKey);
                Assert.Null(SettingsManager.ProxyUser);
                // The password is read, but the log that an error's details show keeps it out.
                Assert.Equal("pencil42", SettingsManager.ProxyPassword);
                Assert.DoesNotContain("pencil42", SettingsManager.Log);
            }
            finally
            {
                dictionary.SetValue(null, null);
                Directory.SetCurrentDirectory(oldDirectory);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ASecondStartHandsItsCommandLineToTheFirstAndStops()
        {
            string name = "WordwallTest" + Guid.NewGuid().ToString("N");
            string[] received = null;
            ManualResetEvent handedOn = new ManualResetEvent(false);

            Assert.True(ApplicationInstanceManager.CreateSingleInstance(name, delegate(object sender, InstanceCallbackEventArgs e) { received = e.Args; handedOn.Set(); }));
            Assert.False(ApplicationInstanceManager.CreateSingleInstance(name, null));

            Assert.True(handedOn.WaitOne(10000));
            Assert.Equal(Environment.GetCommandLineArgs(), received);
        }
    }
}
