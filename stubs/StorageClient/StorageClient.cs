// Stands in for the old Azure storage client, which no registry serves: the members src/ calls, on
// the real WCF Data Services client.
#region

using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq;

#endregion

namespace Microsoft.WindowsAzure.StorageClient
{
    [DataServiceKey("PartitionKey", "RowKey")]
    public abstract class TableServiceEntity
    {
        protected TableServiceEntity(string partitionKey, string rowKey)
        {
            PartitionKey = partitionKey;
            RowKey = rowKey;
        }

        protected TableServiceEntity()
        {
        }

        public string PartitionKey { get; set; }

        public string RowKey { get; set; }

        public DateTime Timestamp { get; set; }
    }

    public class TableServiceContext : DataServiceContext
    {
        public TableServiceContext(string baseAddress, StorageCredentials credentials) : base(new Uri(baseAddress))
        {
            // Rows may hold more properties than the entity type reads.
            IgnoreMissingProperties = true;
        }
    }

    public class CloudTableQuery<TElement>
    {
        private readonly DataServiceQuery<TElement> _query;

        public CloudTableQuery(DataServiceQuery<TElement> query)
        {
            _query = query;
        }

        public IEnumerable<TElement> Execute()
        {
            return _query.Execute();
        }
    }

    public static class TableServiceExtensionMethods
    {
        public static CloudTableQuery<TElement> AsTableServiceQuery<TElement>(this IQueryable<TElement> query)
        {
            return new CloudTableQuery<TElement>((DataServiceQuery<TElement>) query);
        }
    }
}
