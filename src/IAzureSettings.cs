/*
 * Contract for the table connection string and the lookup table name.
 */
#region

#endregion

namespace FENNELIN.RegionToBlockUogIDs
{
    internal interface IAzureSettings
    {
        string AzureTableDataConnectionString { get; set; }

        string LookUpsTableName { get; set; }
    }
}
