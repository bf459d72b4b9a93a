/*
 * Maps a row with its own id and an AddressId to an entity. It follows that AddressId to its
 * address through Addresses.Related, the same lookup Customer and Vendor use.
 */
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    public class InvGroup : Entity
    {
        public static readonly EntityColumn InvGroupIdEntityColumn = new EntityColumn("InvGroupId", typeof(long), true);
        public static readonly EntityColumn AddressIdEntityColumn = new EntityColumn("AddressId", typeof(long));

        protected InvGroup(DataRowBuilder pBuilder) : base(pBuilder) { }

        public long? AddressId
        {
            get { return GetColumnValue<long?>(AddressIdEntityColumn); }
            set { SetColumnValue(AddressIdEntityColumn, value); }
        }

        /// <summary>
        /// Each read runs a new query, so read it once into a local when it is needed more than
        /// once.
        /// </summary>
        public Addresses Addresses
        {
            get { return Addresses.Related(this, AddressId); }
        }
    }
}
