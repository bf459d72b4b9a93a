/*
 * Describes one company's settings row as an entity. It is keyed by CompanyCode, which
 * cCompanyInfo.getCurrent filters on, and cCompany.aCurrentCompany can hold such a row. Each other
 * column has a static descriptor and a property that reads or writes it through the Entity base.
 */
using System;
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    public class CompanyInfo : Entity
    {
        /// <summary>
        /// CompanyCode has a descriptor but no property. Queries use the descriptor, and code that
        /// needs the value reads cCompany.CompanyCode rather than the entity.
        /// </summary>
        public static readonly EntityColumn CompanyCodeEntityColumn = new EntityColumn("CompanyCode", typeof(long), true);
        /// <summary>
        /// The Allow and Enable flags and WebOrderAllowed are plain bool properties, so callers
        /// always receive true or false.
        /// </summary>
        public static readonly EntityColumn AllowMultiPOEntityColumn = new EntityColumn("AllowMultiPO", typeof(bool));
        public static readonly EntityColumn AllowMultiVendorEntityColumn = new EntityColumn("AllowMultiVendor", typeof(bool));
        /// <summary>
        /// Declared as DateTime but read as DateTime?, so callers must handle a row with no date.
        /// </summary>
        public static readonly EntityColumn MaintenanceThroughEntityColumn = new EntityColumn("MaintenanceThrough", typeof(DateTime));
        public static readonly EntityColumn EnableSalesOrdersEntityColumn = new EntityColumn("EnableSalesOrders", typeof(bool));
        public static readonly EntityColumn EnableEstimatesEntityColumn = new EntityColumn("EnableEstimates", typeof(bool));
        public static readonly EntityColumn EnableServiceOrdersEntityColumn = new EntityColumn("EnableServiceOrders", typeof(bool));
        public static readonly EntityColumn EnableTransfersEntityColumn = new EntityColumn("EnableTransfers", typeof(bool));
        public static readonly EntityColumn WebOrderAllowedEntityColumn = new EntityColumn("WebOrderAllowed", typeof(bool));
        /// <summary>
        /// Kept as text rather than a DayOfWeek. Whatever the row holds comes back unparsed, and
        /// the caller has to interpret it.
        /// </summary>
        public static readonly EntityColumn StartDayOfWeekEntityColumn = new EntityColumn("StartDayOfWeek", typeof(string));
        /// <summary>
        /// Stored and returned as plain text. Nothing here parses it as an address.
        /// </summary>
        public static readonly EntityColumn PingIpAddressEntityColumn = new EntityColumn("PingIpAddress", typeof(string));
        public static readonly EntityColumn AllowRtLoyaltyEntityColumn = new EntityColumn("AllowRtLoyalty", typeof(bool));
        public static readonly EntityColumn EnableBiEntityColumn = new EntityColumn("EnableBi", typeof(bool));

        protected CompanyInfo(DataRowBuilder pBuilder) : base(pBuilder) { }

        public bool AllowMultiPO
        {
            get { return GetColumnValue<bool>(AllowMultiPOEntityColumn); }
            set { SetColumnValue(AllowMultiPOEntityColumn, value); }
        }

        public bool AllowMultiVendor
        {
            get { return GetColumnValue<bool>(AllowMultiVendorEntityColumn); }
            set { SetColumnValue(AllowMultiVendorEntityColumn, value); }
        }

        public DateTime? MaintenanceThrough
        {
            get { return GetColumnValue<DateTime?>(MaintenanceThroughEntityColumn); }
            set { SetColumnValue(MaintenanceThroughEntityColumn, value); }
        }

        public bool EnableSalesOrders
        {
            get { return GetColumnValue<bool>(EnableSalesOrdersEntityColumn); }
            set { SetColumnValue(EnableSalesOrdersEntityColumn, value); }
        }

        public bool EnableEstimates
        {
            get { return GetColumnValue<bool>(EnableEstimatesEntityColumn); }
            set { SetColumnValue(EnableEstimatesEntityColumn, value); }
        }

        public bool EnableServiceOrders
        {
            get { return GetColumnValue<bool>(EnableServiceOrdersEntityColumn); }
            set { SetColumnValue(EnableServiceOrdersEntityColumn, value); }
        }

        public bool EnableTransfers
        {
            get { return GetColumnValue<bool>(EnableTransfersEntityColumn); }
            set { SetColumnValue(EnableTransfersEntityColumn, value); }
        }

        public bool WebOrderAllowed
        {
            get { return GetColumnValue<bool>(WebOrderAllowedEntityColumn); }
            set { SetColumnValue(WebOrderAllowedEntityColumn, value); }
        }

        public string StartDayOfWeek
        {
            get { return GetColumnValue<string>(StartDayOfWeekEntityColumn); }
            set { SetColumnValue(StartDayOfWeekEntityColumn, value); }
        }

        public string PingIpAddress
        {
            get { return GetColumnValue<string>(PingIpAddressEntityColumn); }
            set { SetColumnValue(PingIpAddressEntityColumn, value); }
        }

        public bool AllowRtLoyalty
        {
            get { return GetColumnValue<bool>(AllowRtLoyaltyEntityColumn); }
            set { SetColumnValue(AllowRtLoyaltyEntityColumn, value); }
        }

        public bool EnableBi
        {
            get { return GetColumnValue<bool>(EnableBiEntityColumn); }
            set { SetColumnValue(EnableBiEntityColumn, value); }
        }
    }
}
