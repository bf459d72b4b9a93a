/*
 * Maps a vendor row to an entity in two layers. The abstract VendorDataRow holds the id and
 * AddressId columns and an Addresses property that queries through Addresses.Related on each read.
 * Vendor itself adds only the protected constructor.
 */
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    public abstract class VendorDataRow : Entity
    {
        public static readonly EntityColumn VendorIdEntityColumn = new EntityColumn("VendorId", typeof(long), true);
        public static readonly EntityColumn AddressIdEntityColumn = new EntityColumn("AddressId", typeof(long));

        protected VendorDataRow(DataRowBuilder pBuilder) : base(pBuilder) { }

        public long? AddressId
        {
            get { return GetColumnValue<long?>(AddressIdEntityColumn); }
            set { SetColumnValue(AddressIdEntityColumn, value); }
        }

        public Addresses Addresses
        {
            get { return Addresses.Related(this, AddressId); }
        }
    }

    public class Vendor : VendorDataRow
    {
        protected Vendor(DataRowBuilder pBuilder) : base(pBuilder) { }
    }
}
