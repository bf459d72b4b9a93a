/*
 * Maps a customer row to an entity carrying an AddressId. Its Addresses property runs a fresh
 * query through Addresses.Related on every read.
 */
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    public class Customer : Entity
    {
        public static readonly EntityColumn CustomerIdEntityColumn = new EntityColumn("CustomerId", typeof(long), true);
        public static readonly EntityColumn AddressIdEntityColumn = new EntityColumn("AddressId", typeof(long));

        protected Customer(DataRowBuilder pBuilder) : base(pBuilder) { }

        public long? AddressId
        {
            get { return GetColumnValue<long?>(AddressIdEntityColumn); }
            set { SetColumnValue(AddressIdEntityColumn, value); }
        }

        /// <summary>
        /// A null AddressId is handed to the query as it stands.
        /// </summary>
        public Addresses Addresses
        {
            get { return Addresses.Related(this, AddressId); }
        }
    }
}
