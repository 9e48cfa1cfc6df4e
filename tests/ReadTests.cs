#region

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FENNELIN.RegionToBlockUogIDs;
using Xunit;

#endregion

namespace Tests
{
    /// <summary>
    /// Reads in cloud mode through the stand-in Table service on a free loopback port.
    /// </summary>
    public class ReadTests : IDisposable
    {
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly TableService.TableService _service;

        public ReadTests()
        {
            // Port 0 makes the system pick a free port; the listener is stopped so HttpListener
            // can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port + "/devstoreaccount1/";
            listener.Stop();
            File.WriteAllLines(Path.Combine(_folder, "LookUps.csv"),
                new[] {"PartitionKey,RowKey,BlockUogID", "north__7,1,701", "north__8,1,801", "north__7,2,702", "south__7,1,901"});
            _service = new TableService.TableService(prefix, _folder);
            // Serve blocks until the listener is closed, so it runs on a pool thread while the
            // tests call it.
            Task.Run(() => _service.Serve());

            // TableEndpoint overrides the endpoint built from the account name, so requests go to
            // the loopback prefix.
            Environment.SetEnvironmentVariable("TestSetting", "AccountName=devstoreaccount1;AccountKey=a2V5;TableEndpoint=" + prefix);
            AzureTableInitialization.IsCloudApplication = true;
            AzureTableInitialization.SetAzureTableContextDefaults("TestSetting");
        }

        public void Dispose()
        {
            _service.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ReadGivesTheRowsOfOnePartition()
        {
            // Partition north__7 holds rows 701 and 702; north__8 and south__7 must be left out.
            var rows = new RegionToBlockUogIDsSource().Read("north", 7);

            Assert.Equal(new[] {"north__7 1 701", "north__7 2 702"}, rows.Select(r => r.PartitionKey + " " + r.RowKey + " " + r.BlockUogID));
        }

        [Fact]
        public void EmptyPrefixOrMissingTableGivesNull()
        {
            var source = new RegionToBlockUogIDsSource();
            Assert.Null(source.Read("", 7));

            // With the file gone the service answers 404, and Read turns that into null.
            File.Delete(Path.Combine(_folder, "LookUps.csv"));
            Assert.Null(source.Read("north", 7));
        }
    }
}
