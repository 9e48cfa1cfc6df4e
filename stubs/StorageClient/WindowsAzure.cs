// Stands in for the old Azure storage client, which no registry serves: the members src/ calls.
#region

using System;
using System.Linq;

#endregion

namespace Microsoft.WindowsAzure
{
    public class CloudStorageAccount
    {
        public CloudStorageAccount(StorageCredentials credentials, bool useHttps)
        {
            Credentials = credentials;
            TableEndpoint = new Uri((useHttps ? "https" : "http") + "://" + credentials.AccountName + ".table.core.windows.net/");
        }

        public StorageCredentials Credentials { get; private set; }

        public Uri TableEndpoint { get; private set; }

        /// <summary>
        /// The setting stands in for the service configuration: it is the environment variable of that
        /// name, holding DefaultEndpointsProtocol=…;AccountName=…;AccountKey=…;TableEndpoint=….
        /// </summary>
        public static CloudStorageAccount FromConfigurationSetting(string settingName)
        {
            var connectionString = Environment.GetEnvironmentVariable(settingName);
            if (String.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException("The configuration setting " + settingName + " is not set.");

            var values = connectionString.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries)
                                         .Select(pair => pair.Split(new[] {'='}, 2))
                                         .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
            string value;
            var account = new CloudStorageAccount(new StorageCredentialsAccountAndKey(values["AccountName"], values["AccountKey"]),
                                                  !values.TryGetValue("DefaultEndpointsProtocol", out value) || value != "http");
            if (values.TryGetValue("TableEndpoint", out value))
                account.TableEndpoint = new Uri(value);
            return account;
        }
    }

    public abstract class StorageCredentials
    {
        protected StorageCredentials(string accountName)
        {
            AccountName = accountName;
        }

        public string AccountName { get; private set; }
    }

    /// <summary>
    /// The stand-in Table service checks no signature, so the key is not used.
    /// </summary>
    public class StorageCredentialsAccountAndKey : StorageCredentials
    {
        public StorageCredentialsAccountAndKey(string accountName, string key) : base(accountName)
        {
        }
    }
}
