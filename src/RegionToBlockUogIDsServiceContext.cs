/*
 * A table service context for the lookup table that also exposes the connection settings. Its
 * settings properties read and write the static fields of AzureTableInitialization, so every
 * context instance shares them. LookUpsTable queries whichever table name is stored there when it
 * is accessed.
 */
#region

using System.Linq;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

#endregion

namespace FENNELIN.RegionToBlockUogIDs
{
    public class RegionToBlockUogIDsServiceContext : TableServiceContext, IAzureSettings
    {
        public RegionToBlockUogIDsServiceContext(string baseAddress, StorageCredentials credentials) : base(
            baseAddress, credentials)
        {
        }

        public string AzureTableDataConnectionString
        {
            get { return AzureTableInitialization.AzureTableDataConnectionString; }
            set { AzureTableInitialization.AzureTableDataConnectionString = value; }
        }

        public string LookUpsTableName
        {
            get { return AzureTableInitialization.LookUpsTableName; }
            set { AzureTableInitialization.LookUpsTableName = value; }
        }

        public IQueryable<RegionToBlockUogIDsModel> LookUpsTable
        {
            // Returns a new, unexecuted query on each access; callers add filters and run it.
            get { return CreateQuery<RegionToBlockUogIDsModel>(AzureTableInitialization.LookUpsTableName); }
        }
    }
}
