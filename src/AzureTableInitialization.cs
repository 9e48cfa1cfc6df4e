/*
 * Holds process-wide static settings for reaching the Azure lookup table and builds a storage
 * account from them. SetAzureTableContextDefaults should run first: it stores the connection
 * string and fixes the table name to "LookUps". Until a non-empty connection string is stored,
 * GetAccount returns null. When IsCloudApplication is true, the string is used as the name of a
 * configuration setting; otherwise the account is built from AccountName and AccountKey over
 * HTTPS.
 */
#region

using System;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

#endregion

namespace FENNELIN.RegionToBlockUogIDs
{
    public class AzureTableInitialization
    {
        #region Fields
        internal const string HardCodeTableName = "LookUps";
       
        /// <summary>
        /// Defaults to true, so GetAccount reads the configuration setting unless a caller sets
        /// this to false first.
        /// </summary>
        private static bool _isCloudApplication = true;
        internal static string AzureTableDataConnectionString;
        internal static string LookUpsTableName;
        private static string _accountName;
        private static string _accountKey;
        #endregion 

        public static bool IsCloudApplication
        {
            get { return _isCloudApplication; }
            set 
            {_isCloudApplication = value;}
        }
        public static string AccountName 
        {
            get { return _accountName; }
            set { _accountName = value; }
        }

        public static string AccountKey
        {
            get { return _accountKey; }
            set { _accountKey = value; }
        }

        public static void SetAzureTableContextDefaults(string azureDataConnectionString)
        {
            try
            {
                AzureTableDataConnectionString = azureDataConnectionString;
                LookUpsTableName = HardCodeTableName;

                // if this fails then we know at startup, the table name is incorrect or the connection strings do not match.
                if (String.IsNullOrEmpty(AzureTableDataConnectionString))
                {
                    // Caught just below, so a missing string does not stop startup; GetAccount
                    // later returns null instead.
                    throw new NullReferenceException(
                        "The azure DataConnectionString is missing or there is no table name given. Additionally the DataConnectionString must match your service configuration.");
                }
            }
            catch (NullReferenceException)
            {
            }
        }

        public static CloudStorageAccount GetAccount()
        {
            if (String.IsNullOrEmpty(AzureTableDataConnectionString))
                return null;
            if (_isCloudApplication)
                return  CloudStorageAccount.FromConfigurationSetting(AzureTableDataConnectionString);

            // The local path needs AccountName and AccountKey set before this call.
            var credentialsAccountAndKey = new StorageCredentialsAccountAndKey(AccountName, AccountKey);
            return new CloudStorageAccount(credentialsAccountAndKey, true);
        }
    }
}
