/*
 * A table entity for one lookup row that can also be serialized through ISerializable.
 * Serialization writes every public property by name. Deserialization sets each stored value back
 * onto the property of the same name by reflection.
 */
#region

using System;
using System.Runtime.Serialization;
using Microsoft.WindowsAzure.StorageClient;

#endregion

namespace FENNELIN.RegionToBlockUogIDs
{
    [Serializable]
    public class RegionToBlockUogIDsModel : TableServiceEntity, ISerializable
    {
        public RegionToBlockUogIDsModel(string partitionKey, string rowKey) : base(partitionKey, rowKey)
        {
        }

        public RegionToBlockUogIDsModel()
        {
        }

         public int BlockUogID
         {
             get; set;
         }

        #region ISerializable

        public RegionToBlockUogIDsModel(SerializationInfo info, StreamingContext ctxt)
        {
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var element = enumerator.Current;
                // Resolves against the runtime type, while GetObjectData reads properties of this
                // declared type.
                var property = GetType().GetProperty(element.Name);
                property.SetValue(this, element.Value, null);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This includes the inherited PartitionKey, RowKey and Timestamp from
            // TableServiceEntity, so the keys survive a round trip.
            var properties = typeof (RegionToBlockUogIDsModel).GetProperties();
            foreach (var property in properties)
            {
                info.AddValue(property.Name, property.GetValue(this, null));
            }
        }

        #endregion ISerializable
    }
}
