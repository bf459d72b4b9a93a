/*
 * Describes one company-address row as an entity, with a static column descriptor for each field
 * and a property that reads or writes that column through the Entity base. LocationId is the
 * column built with the extra true argument, as each model's id column is. It is a string, unlike
 * the numeric ids of the other models. CompanyCode ties the row to a company in the same way the
 * other models' CompanyCode columns do.
 */
using System;
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    /// <summary>A workstation of a company's store.</summary>
    public class CompanyAddress : Entity
    {
        /// <summary>
        /// Same string type as cCompany.LocationId and TimeClock.LocationId, so these values can be
        /// compared or copied across without conversion.
        /// </summary>
        public static readonly EntityColumn LocationIdEntityColumn = new EntityColumn("LocationId", typeof(string), true);
        public static readonly EntityColumn CompanyCodeEntityColumn = new EntityColumn("CompanyCode", typeof(long));
        public static readonly EntityColumn StoreNumEntityColumn = new EntityColumn("StoreNum", typeof(string));
        public static readonly EntityColumn ValidationKeyHOEntityColumn = new EntityColumn("ValidationKeyHO", typeof(string));
        /// <summary>
        /// Column descriptors name only the base type. Whether callers get a nullable value depends
        /// on each property's type argument, so ActiveFromDate reads as DateTime? although its
        /// column is declared as DateTime.
        /// </summary>
        public static readonly EntityColumn ActiveFromDateEntityColumn = new EntityColumn("ActiveFromDate", typeof(DateTime));
        public static readonly EntityColumn ActiveToDateEntityColumn = new EntityColumn("ActiveToDate", typeof(DateTime));
        public static readonly EntityColumn AddressIdEntityColumn = new EntityColumn("AddressId", typeof(long));
        /// <summary>
        /// AllowHeadOffice, Inactive, AllowPOS, AllowPI and AllowWOM have plain bool properties
        /// with no null case. The dates, ids and activation count in this class come back nullable.
        /// </summary>
        public static readonly EntityColumn AllowHeadOfficeEntityColumn = new EntityColumn("AllowHeadOffice", typeof(bool));
        public static readonly EntityColumn InactiveEntityColumn = new EntityColumn("Inactive", typeof(bool));
        public static readonly EntityColumn InvGroupIdEntityColumn = new EntityColumn("InvGroupId", typeof(long));
        public static readonly EntityColumn PhoneEntityColumn = new EntityColumn("Phone", typeof(string));
        /// <summary>
        /// Declared as int, the only int column in these models, and read as int? by
        /// TimesActivated.
        /// </summary>
        public static readonly EntityColumn TimesActivatedEntityColumn = new EntityColumn("TimesActivated", typeof(int));
        public static readonly EntityColumn ClearKeyEntityColumn = new EntityColumn("ClearKey", typeof(string));
        public static readonly EntityColumn AllowPOSEntityColumn = new EntityColumn("AllowPOS", typeof(bool));
        public static readonly EntityColumn AllowPIEntityColumn = new EntityColumn("AllowPI", typeof(bool));
        public static readonly EntityColumn AllowWOMEntityColumn = new EntityColumn("AllowWOM", typeof(bool));

        protected CompanyAddress(DataRowBuilder pBuilder) : base(pBuilder) { }

        public string LocationId
        {
            get { return GetColumnValue<string>(LocationIdEntityColumn); }
            set { SetColumnValue(LocationIdEntityColumn, value); }
        }

        public long? CompanyCode
        {
            get { return GetColumnValue<long?>(CompanyCodeEntityColumn); }
            set { SetColumnValue(CompanyCodeEntityColumn, value); }
        }

        public string StoreNum
        {
            get { return GetColumnValue<string>(StoreNumEntityColumn); }
            set { SetColumnValue(StoreNumEntityColumn, value); }
        }

        public string ValidationKeyHO
        {
            get { return GetColumnValue<string>(ValidationKeyHOEntityColumn); }
            set { SetColumnValue(ValidationKeyHOEntityColumn, value); }
        }

        public DateTime? ActiveFromDate
        {
            get { return GetColumnValue<DateTime?>(ActiveFromDateEntityColumn); }
            set { SetColumnValue(ActiveFromDateEntityColumn, value); }
        }

        public DateTime? ActiveToDate
        {
            get { return GetColumnValue<DateTime?>(ActiveToDateEntityColumn); }
            set { SetColumnValue(ActiveToDateEntityColumn, value); }
        }

        /// <summary>
        /// Unlike Customer, InvGroup and Vendor, this class has no property that looks up an
        /// address from its AddressId. A caller must pass the id to a query itself.
        /// </summary>
        public long? AddressId
        {
            get { return GetColumnValue<long?>(AddressIdEntityColumn); }
            set { SetColumnValue(AddressIdEntityColumn, value); }
        }

        public bool AllowHeadOffice
        {
            get { return GetColumnValue<bool>(AllowHeadOfficeEntityColumn); }
            set { SetColumnValue(AllowHeadOfficeEntityColumn, value); }
        }

        public bool Inactive
        {
            get { return GetColumnValue<bool>(InactiveEntityColumn); }
            set { SetColumnValue(InactiveEntityColumn, value); }
        }

        /// <summary>
        /// Nullable like AddressId. No property here loads a row from this id.
        /// </summary>
        public long? InvGroupId
        {
            get { return GetColumnValue<long?>(InvGroupIdEntityColumn); }
            set { SetColumnValue(InvGroupIdEntityColumn, value); }
        }

        public string Phone
        {
            get { return GetColumnValue<string>(PhoneEntityColumn); }
            set { SetColumnValue(PhoneEntityColumn, value); }
        }

        public int? TimesActivated
        {
            get { return GetColumnValue<int?>(TimesActivatedEntityColumn); }
            set { SetColumnValue(TimesActivatedEntityColumn, value); }
        }

        public string ClearKey
        {
            get { return GetColumnValue<string>(ClearKeyEntityColumn); }
            set { SetColumnValue(ClearKeyEntityColumn, value); }
        }

        public bool AllowPOS
        {
            get { return GetColumnValue<bool>(AllowPOSEntityColumn); }
            set { SetColumnValue(AllowPOSEntityColumn, value); }
        }

        public bool AllowPI
        {
            get { return GetColumnValue<bool>(AllowPIEntityColumn); }
            set { SetColumnValue(AllowPIEntityColumn, value); }
        }

        public bool AllowWOM
        {
            get { return GetColumnValue<bool>(AllowWOMEntityColumn); }
            set { SetColumnValue(AllowWOMEntityColumn, value); }
        }
    }
}
