/*
 * Checks, outside cloud mode, that an account name gives an https table endpoint, that a context
 * gives the LookUps table name, that an empty connection string gives no account, and that the
 * model keeps its keys and BlockUogID through BinaryFormatter.
 */
#region

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using FENNELIN.RegionToBlockUogIDs;
using Xunit;

#endregion

// The storage settings are static, so tests must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class SettingsAndModelTests
    {
        [Fact]
        public void AccountNameAndKeyGiveHttpsEndpointAndFixedTableName()
        {
            // The expected endpoint is built from AccountName over https.
            AzureTableInitialization.IsCloudApplication = false;
            AzureTableInitialization.AccountName = "myaccount";
            AzureTableInitialization.SetAzureTableContextDefaults("any string");

            var account = AzureTableInitialization.GetAccount();

            Assert.Equal("https://myaccount.table.core.windows.net/", account.TableEndpoint.ToString());
            Assert.Equal("LookUps", new RegionToBlockUogIDsServiceContext(account.TableEndpoint.ToString(), null).LookUpsTableName);
        }

        [Fact]
        public void EmptyConnectionStringGivesNoAccount()
        {
            // The settings are static and ReadTests turns cloud mode on, so each test sets the
            // mode it needs.
            AzureTableInitialization.IsCloudApplication = false;
            AzureTableInitialization.SetAzureTableContextDefaults("");

            Assert.Null(AzureTableInitialization.GetAccount());
        }

        [Fact]
        public void ModelSurvivesBinaryRoundTrip()
        {
            var model = new RegionToBlockUogIDsModel("north__7", "r1") {BlockUogID = 42};
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, model);
            // Without rewinding, Deserialize would start reading at the end of the stream.
            stream.Position = 0;

            var copy = (RegionToBlockUogIDsModel) new BinaryFormatter().Deserialize(stream);

            Assert.Equal(new object[] {"north__7", "r1", 42}, new object[] {copy.PartitionKey, copy.RowKey, copy.BlockUogID});
        }
    }
}
