/*
 * Formats address entities into display text and looks them up through the persistence manager.
 * CityStateZip and getAddressInfo build strings from an Addresses row, and overloads reach that
 * row through a Customer, Vendor or InvGroup. FindAddress matches one row exactly. FindAddresses
 * turns a cAddressFilter into a query, taking the operator for each checked field from the label
 * mapping in cFilterType. Both lookups use cCompany.DefaultStrategy, and FindAddress reports a
 * missing row as null by way of isNullEntity.
 */
namespace TimeCard.Helper_Classes
{
    using IdeaBlade.Persistence;
    using IdeaBlade.Persistence.Rdb;
    using IdeaBlade.Util;
    using Models;
    using System;
    using System.Collections;

    public class cAddress
    {
        /// <summary>
        /// Builds "City, State Zip" from the trimmed parts; for City " Dayton ", State "OH" and Zip
        /// "45402" the result is "Dayton, OH 45402".
        /// </summary>
        public static string CityStateZip(Addresses pAddress)
        {
            // str stays empty until the whole concatenation succeeds, so a null pAddress or a null
            // part, which throws at Trim, yields "" rather than a partial string.
            string str = "";
            try
            {
                str = pAddress.City.Trim() + ", " + pAddress.State.Trim() + " " + pAddress.Zip.Trim();
                return str;
            }
            catch (Exception)
            {
                return str;
            }
        }

        /// <summary>
        /// The overloads read the entity's Addresses reference outside any try, so the entity
        /// itself must not be null; a null Addresses reference is caught inside the method above
        /// and gives "".
        /// </summary>
        public static string CityStateZip(Customer pItem)
        {
            return CityStateZip(pItem.Addresses);
        }

        public static string CityStateZip(Vendor pVendor)
        {
            return CityStateZip(pVendor.Addresses);
        }

        public static string CityStateZip(InvGroup pItem)
        {
            return CityStateZip(pItem.Addresses);
        }

        /// <summary>
        /// Joins up to three lines: Address1, then Address2 only when it is neither null nor empty,
        /// then the entity's own CityStateZip value; with Address2 empty the result is Address1, a
        /// newline and the CityStateZip text.
        /// </summary>
        public static string getAddressInfo(Addresses pItem)
        {
            string str = "";
            // A null Address1 adds nothing, because string concatenation treats null as empty
            // text.
            str = str + pItem.Address1;
            try
            {
                // The & operator evaluates both comparisons; this cannot throw, since comparing a
                // null string with "" is allowed.
                if ((pItem.Address2 != null) & (pItem.Address2 != ""))
                {
                    str = str + Environment.NewLine + pItem.Address2;
                }
            }
            catch (Exception)
            {
            }
            return str + Environment.NewLine + pItem.CityStateZip;
        }

        /// <summary>
        /// Returns the address whose Address1, Address2, City, State and Zip all equal the
        /// arguments, or null when no row matches.
        /// </summary>
        public static Addresses FindAddress(PersistenceManager mPersMgr, string address1, string address2, string city, string state, string zip, string country)
        {
            RdbQuery query = new RdbQuery(typeof(Addresses));
            query.AddClause(AddressesDataRow.Address1EntityColumn, EntityQueryOp.EQ, address1);
            query.AddClause(AddressesDataRow.Address2EntityColumn, EntityQueryOp.EQ, address2);
            query.AddClause(AddressesDataRow.CityEntityColumn, EntityQueryOp.EQ, city);
            query.AddClause(AddressesDataRow.StateEntityColumn, EntityQueryOp.EQ, state);
            query.AddClause(AddressesDataRow.ZipEntityColumn, EntityQueryOp.EQ, zip);
            // Only an empty country leaves Country out of the match, so "" means any country; any
            // other value, null included, adds an equality clause.
            if (country != "")
            {
                query.AddClause(AddressesDataRow.CountryEntityColumn, EntityQueryOp.EQ, country);
            }
            // isNullEntity turns either a null reference or the library's null-entity result into
            // the plain null that callers receive.
            Addresses entity = mPersMgr.GetEntity<Addresses>(query, cCompany.DefaultStrategy);
            if (!isNullEntity(entity))
            {
                return entity;
            }
            return null;
        }

        /// <summary>
        /// Returns a newly created list holding every address that passes the filter; a filter with
        /// nothing checked applies only the company condition.
        /// </summary>
        public static EntityList<Addresses> FindAddresses(PersistenceManager mPersMgr, cAddressFilter pFilter)
        {
            EntityList<Addresses> list = new EntityList<Addresses>();
            RdbQuery query = new RdbQuery(typeof(Addresses));
            // The two company-code clauses are joined by the Or below, admitting rows for the
            // current company and rows with no company code.
            query.AddClause(AddressesDataRow.CompanyCodeEntityColumn, EntityQueryOp.EQ, cCompany.CompanyCode);
            query.AddClause(AddressesDataRow.CompanyCodeEntityColumn, EntityQueryOp.EQ, null);
            query.AddOperator(EntityBooleanOp.Or);
            // Each checked criterion must hold too, matched as its type label says.
            if (pFilter.Address1_Check)
            {
                query.AddClause(AddressesDataRow.Address1EntityColumn, cFilterType.getOpType(pFilter.Address1_Type), pFilter.Address1);
            }
            if (pFilter.Address2_Check)
            {
                query.AddClause(AddressesDataRow.Address2EntityColumn, cFilterType.getOpType(pFilter.Address2_Type), pFilter.Address2);
            }
            if (pFilter.City_Check)
            {
                query.AddClause(AddressesDataRow.CityEntityColumn, cFilterType.getOpType(pFilter.City_Type), pFilter.City);
            }
            if (pFilter.State_Check)
            {
                query.AddClause(AddressesDataRow.StateEntityColumn, cFilterType.getOpType(pFilter.State_Type), pFilter.State);
            }
            if (pFilter.Zip_Check)
            {
                query.AddClause(AddressesDataRow.ZipEntityColumn, cFilterType.getOpType(pFilter.Zip_Type), pFilter.Zip);
            }
            if (pFilter.Country_Check)
            {
                query.AddClause(AddressesDataRow.CountryEntityColumn, cFilterType.getOpType(pFilter.Country_Type), pFilter.Country);
            }
            // ReplaceRange fills the list created above with the query results, so when nothing
            // matches the caller gets an empty list, not null.
            list.ReplaceRange(mPersMgr.GetEntities<Addresses>(query, cCompany.DefaultStrategy));
            return list;
        }

        public static ArrayList FindAddressIds(cAddressFilter pFilter)
        {
            EntityList<Addresses> list = new EntityList<Addresses>();
            ArrayList ids = new ArrayList();
            foreach (Addresses addresses in list)
            {
                ids.Add(addresses.AddressId);
            }
            return ids;
        }

        /// <summary>
        /// Treats both a C# null and an entity flagged IsNullEntity as missing; the null test comes
        /// first, so IsNullEntity is never read through a null reference.
        /// </summary>
        public static bool isNullEntity(Addresses pItem)
        {
            if (pItem == null)
            {
                return true;
            }
            if (pItem.IsNullEntity)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Holds a value, an on/off flag and a match-type label for each address field;
        /// FindAddresses adds a clause only for fields whose _Check flag is true.
        /// </summary>
        public class cAddressFilter
        {
            /// <summary>
            /// Every field starts unchecked, with an empty value and the "Starts With" label, so a
            /// new filter applies no field criteria; checking City alone with City "Day" matches
            /// cities starting with "Day".
            /// </summary>
            public cAddressFilter()
            {
                this.Address1 = "";
                this.Address1_Check = false;
                this.Address1_Type = "Starts With";
                this.Address2 = "";
                this.Address2_Check = false;
                this.Address2_Type = "Starts With";
                this.City = "";
                this.City_Check = false;
                this.City_Type = "Starts With";
                this.State = "";
                this.State_Check = false;
                this.State_Type = "Starts With";
                this.Zip = "";
                this.Zip_Check = false;
                this.Zip_Type = "Starts With";
                this.Country = "";
                this.Country_Check = false;
                this.Country_Type = "Starts With";
            }

            public bool isContinue { get; set; }

            public string Address1 { get; set; }

            public bool Address1_Check { get; set; }

            public string Address1_Type { get; set; }

            public string Address2 { get; set; }

            public bool Address2_Check { get; set; }

            public string Address2_Type { get; set; }

            public string City { get; set; }

            public bool City_Check { get; set; }

            public string City_Type { get; set; }

            public string State { get; set; }

            public bool State_Check { get; set; }

            public string State_Type { get; set; }

            public string Zip { get; set; }

            public bool Zip_Check { get; set; }

            public string Zip_Type { get; set; }

            public string Country { get; set; }

            public bool Country_Check { get; set; }

            public string Country_Type { get; set; }
        }

        /// <summary>
        /// The label constants are the same strings as the cases in getOpType, so a _Type set from
        /// one of them selects the intended operator.
        /// </summary>
        public class cFilterType
        {
            public const string typeBetween = "Between";
            public const string typeContains = "Contains";
            public const string typeExact = "Exact";
            public const string typeGreaterEqual = "Greater or Equal to";
            public const string typeGreaterThan = "Greater Than";
            public const string typeLessEqual = "Less Than or Equal to";
            public const string typeLessThan = "Less Than";
            public const string typeStartsWith = "Starts With";

            /// <summary>
            /// Matching is exact and case-sensitive: "Contains" gives Contains, but "contains",
            /// null or any unknown label falls through to EQ.
            /// </summary>
            public static EntityQueryOp getOpType(string typeString)
            {
                switch (typeString)
                {
                    case "Exact":
                        return EntityQueryOp.EQ;

                    case "Starts With":
                        return EntityQueryOp.StartsWith;

                    case "Contains":
                        return EntityQueryOp.Contains;

                    case "Greater Than":
                        return EntityQueryOp.GT;

                    case "Less Than":
                        return EntityQueryOp.LT;

                    case "Greater or Equal to":
                        return EntityQueryOp.GE;

                    case "Less Than or Equal to":
                        return EntityQueryOp.LE;

                    case "Between":
                        return EntityQueryOp.Between;
                }
                return EntityQueryOp.EQ;
            }
        }
    }
}
