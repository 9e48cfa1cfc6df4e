#region

using System;
using FENNELIN.RegionToBlockUogIDs;

#endregion

namespace Example
{
    /// <summary>
    /// Usage: Example.exe prefix regionID, with DataConnectionString set to a storage connection
    /// string; prints the rows of partition prefix__regionID.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            AzureTableInitialization.SetAzureTableContextDefaults("DataConnectionString");
            var rows = new RegionToBlockUogIDsSource().Read(args[0], int.Parse(args[1]));
            if (rows == null)
            {
                Console.WriteLine("Read gave null.");
                return;
            }
            foreach (var row in rows)
            {
                Console.WriteLine(row.RowKey + " " + row.BlockUogID);
            }
        }
    }
}
