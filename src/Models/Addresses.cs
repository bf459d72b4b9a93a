/*
 * Maps address rows to entities in two layers. AddressesDataRow declares the columns and reads or
 * writes each one through the Entity base's column accessors. Addresses adds a combined city,
 * state and zip text, plus the lookup that Customer, InvGroup and Vendor use to follow their
 * AddressId. Every accessor goes to the row, so no field here caches a value.
 */
using System.Data;
using IdeaBlade.Persistence;
using IdeaBlade.Persistence.Rdb;
using TimeCard.Helper_Classes;

namespace Models
{
    /// <summary>
    /// Abstract, so only its subclass Addresses is ever instantiated.
    /// </summary>
    public abstract class AddressesDataRow : Entity
    {
        public static readonly EntityColumn AddressIdEntityColumn = new EntityColumn("AddressId", typeof(long), true);
        public static readonly EntityColumn Address1EntityColumn = new EntityColumn("Address1", typeof(string));
        public static readonly EntityColumn Address2EntityColumn = new EntityColumn("Address2", typeof(string));
        public static readonly EntityColumn CityEntityColumn = new EntityColumn("City", typeof(string));
        public static readonly EntityColumn StateEntityColumn = new EntityColumn("State", typeof(string));
        public static readonly EntityColumn ZipEntityColumn = new EntityColumn("Zip", typeof(string));
        public static readonly EntityColumn CountryEntityColumn = new EntityColumn("Country", typeof(string));
        public static readonly EntityColumn CompanyCodeEntityColumn = new EntityColumn("CompanyCode", typeof(long));

        /// <summary>
        /// The constructors are protected, so code outside the hierarchy cannot new up a row. Rows
        /// come from the persistence manager, as TimeClock.Create shows with CreateEntity.
        /// </summary>
        protected AddressesDataRow(DataRowBuilder pBuilder) : base(pBuilder) { }

        public long AddressId
        {
            get { return GetColumnValue<long>(AddressIdEntityColumn); }
            set { SetColumnValue(AddressIdEntityColumn, value); }
        }

        public string Address1
        {
            get { return GetColumnValue<string>(Address1EntityColumn); }
            set { SetColumnValue(Address1EntityColumn, value); }
        }

        public string Address2
        {
            get { return GetColumnValue<string>(Address2EntityColumn); }
            set { SetColumnValue(Address2EntityColumn, value); }
        }

        public string City
        {
            get { return GetColumnValue<string>(CityEntityColumn); }
            set { SetColumnValue(CityEntityColumn, value); }
        }

        public string State
        {
            get { return GetColumnValue<string>(StateEntityColumn); }
            set { SetColumnValue(StateEntityColumn, value); }
        }

        public string Zip
        {
            get { return GetColumnValue<string>(ZipEntityColumn); }
            set { SetColumnValue(ZipEntityColumn, value); }
        }

        public string Country
        {
            get { return GetColumnValue<string>(CountryEntityColumn); }
            set { SetColumnValue(CountryEntityColumn, value); }
        }

        /// <summary>
        /// Read as long? although AddressId is a plain long, so callers of this property must
        /// handle a missing company code.
        /// </summary>
        public long? CompanyCode
        {
            get { return GetColumnValue<long?>(CompanyCodeEntityColumn); }
            set { SetColumnValue(CompanyCodeEntityColumn, value); }
        }
    }

    public class Addresses : AddressesDataRow
    {
        protected Addresses(DataRowBuilder pBuilder) : base(pBuilder) { }

        public string CityStateZip
        {
            // Computed on each read by cAddress and never stored in a column.
            get { return cAddress.CityStateZip(this); }
        }

        /// <summary>The address an entity refers to by its AddressId, or the null entity.</summary>
        internal static Addresses Related(Entity pOwner, long? pAddressId)
        {
            // The query runs through the owner's own persistence manager, so the address comes
            // from the same manager and cache as the owner. It runs afresh on every read of a
            // Customer, InvGroup or Vendor's Addresses property. The strategy is written out as
            // Normal, which is the same value cCompany.DefaultStrategy returns.
            RdbQuery query = new RdbQuery(typeof(Addresses));
            query.AddClause(AddressIdEntityColumn, EntityQueryOp.EQ, pAddressId);
            return pOwner.PersistenceManager.GetEntity<Addresses>(query, QueryStrategy.Normal);
        }
    }
}
