using System;
using System.IO;
using Microsoft.Win32;
using SoftwareUpdateServer;
using Xunit;

namespace Omega.Tests.Sesu
{
    // One update-server replacement for the Sesu tests; the local data of SESU goes to a folder of the tests' own.
    public sealed class SesuFixture : IDisposable
    {
        public readonly UpdateServer Server;
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "omega-sesu-" + Guid.NewGuid().ToString("N"));

        public SesuFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Root).FullName);
            Server = new UpdateServer();
            SetServerUrl(Server.Url);
        }

        public static void SetServerUrl(string url)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\JaldeMex\Software Update\"))
                key.SetValue("ServerURL", url);
        }

        public void Dispose()
        {
            Server.Dispose();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\JaldeMex\Software Update\"))
                key.DeleteValue("ServerURL", false);
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("Sesu")]
    public class SesuCollection : ICollectionFixture<SesuFixture> { }
}
