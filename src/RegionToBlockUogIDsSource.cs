/*
 * Reads the lookup rows for one region from Azure table storage. The constructor builds its
 * context from AzureTableInitialization.GetAccount, so the settings must be in place before an
 * instance is created. If no account is available, the context stays null and every Read returns
 * null. Read fetches all rows whose partition key is the prefix, two underscores and the region
 * ID. It returns null for an empty prefix or any query failure.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.WindowsAzure.StorageClient;

#endregion

namespace FENNELIN.RegionToBlockUogIDs
{
    public class RegionToBlockUogIDsSource
    {
        readonly RegionToBlockUogIDsServiceContext _projectDataServiceContext;

        public RegionToBlockUogIDsSource()
        {
            // Azure Table storage only supports simple types as opposed to ADO.Net Data Services in .Net.
            var account = AzureTableInitialization.GetAccount();
            if (account == null) return;
            _projectDataServiceContext = new RegionToBlockUogIDsServiceContext(account.TableEndpoint.ToString(),
                                                                              account.Credentials);
        }

        public IEnumerable<RegionToBlockUogIDsModel> Read
            (string prefix, int regionID)
        {
            if (String.IsNullOrEmpty(prefix)) return null;
            if (_projectDataServiceContext == null) return null;
            // For example, prefix "EU" and regionID 7 give "EU__7".
            var partitionKey = prefix + "__" + regionID;
            if (String.IsNullOrEmpty(partitionKey)) return null;

            // Results are not attached to the context, so repeated reads don't pile up tracked
            // entities.
            _projectDataServiceContext.MergeOption = System.Data.Services.Client.MergeOption.NoTracking;

            IQueryable<RegionToBlockUogIDsModel> query;
            try
            {
                query = from c in _projectDataServiceContext.LookUpsTable
                        where c.PartitionKey == partitionKey
                        select c;
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                // The table query's Execute follows continuation tokens, so rows past one response
                // page are included. ToList forces the fetch inside the try, so failures become
                // null.
                return query.AsTableServiceQuery().Execute().ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
