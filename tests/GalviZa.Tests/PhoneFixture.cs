using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GalviZa;
using Microsoft.AspNetCore.Builder;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalviZa.Tests
{
    /// <summary>
    /// One phone a process (App keeps statics and one database): a temporary storage folder, the
    /// server stand-in on a free loopback port and the phone started on that storage.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        public readonly string Storage = Path.Combine(Path.GetTempPath(), "galviza-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string ServerData;
        public readonly WebApplication Server;
        public Phone Phone;

        public PhoneFixture()
        {
            Directory.CreateDirectory(Storage);
            ServerData = Path.Combine(Storage, "server-data.json");
            Server = GalviZa.Server.Program.Start("http://127.0.0.1:0", ServerData);
            Environment.SetEnvironmentVariable("GALVIZA_ENDPOINT", Server.Urls.First() + "/app-endpoint.php");
            Phone = Phone.Start(Storage);
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
