/*
 * Tests the static address, filter-label and change-script helpers against a database that TestDb
 * empties before each test. The address tests either build entities in a PersistenceManager or
 * insert rows through TestDb, then check the formatted city line, the multi-line address text,
 * single lookups by every address part, and filtered lookups limited by company. The label tests
 * check that two separate label-to-operator maps give the same answers, and the response tests
 * check how two rules sort server messages.
 */
using System;
using System.Linq;
using IdeaBlade.Persistence;
using Models;
using TimeCard.Helper_Classes;
using TimeCard.Settings;
using Xunit;

namespace TimeCard.Tests
{
    /// <summary>The shared helpers: address texts and look-ups, filter labels, and the rules that
    /// judge a change script's result.</summary>
    public class HelperTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one. It empties the
        /// database and fixes the company code at 1, which the company-limited lookup below depends
        /// on.
        /// </summary>
        public HelperTests()
        {
            TestDb.Reset();
            CompanySettings.Default.CompanyCode = 1;
        }

        [Fact]
        public void CityStateZip_OfAddressCustomerVendorAndInvGroup()
        {
            PersistenceManager pm = new PersistenceManager(true);
            Addresses address = pm.CreateEntity<Addresses>();
            address.Address1 = "1 Main St";
            // The city is padded with spaces, yet every expected text reads "Austin, TX 78701", so
            // CityStateZip must trim the city before joining it.
            address.City = " Austin ";
            address.State = "TX";
            address.Zip = "78701";
            pm.AddEntity(address);
            Customer customer = pm.CreateEntity<Customer>();
            // The customer, vendor and group each carry only an AddressId, so CityStateZip has to
            // resolve the address through that id for each of these entity types.
            customer.AddressId = address.AddressId;
            pm.AddEntity(customer);
            Vendor vendor = pm.CreateEntity<Vendor>();
            vendor.AddressId = address.AddressId;
            pm.AddEntity(vendor);
            InvGroup group = pm.CreateEntity<InvGroup>();
            group.AddressId = address.AddressId;
            pm.AddEntity(group);
            Customer withoutAddress = pm.CreateEntity<Customer>();
            pm.AddEntity(withoutAddress);

            Assert.Equal("Austin, TX 78701", cAddress.CityStateZip(address));
            Assert.Equal("Austin, TX 78701", cAddress.CityStateZip(customer));
            Assert.Equal("Austin, TX 78701", cAddress.CityStateZip(vendor));
            Assert.Equal("Austin, TX 78701", cAddress.CityStateZip(group));
            // A customer that has no linked address gives an empty string, not an exception.
            Assert.Equal("", cAddress.CityStateZip(withoutAddress));

            // Lines are joined with Environment.NewLine, and Address2 adds a line only once it is
            // set.
            Assert.Equal("1 Main St" + Environment.NewLine + "Austin, TX 78701", cAddress.getAddressInfo(address));
            address.Address2 = "Suite 2";
            Assert.Equal("1 Main St" + Environment.NewLine + "Suite 2" + Environment.NewLine + "Austin, TX 78701", cAddress.getAddressInfo(address));
        }

        [Fact]
        public void FindAddress_MatchesEveryPartAndEmptyCountryMatchesAny()
        {
            // The arguments are street, zip, country and company code. The lookups below pass
            // Austin and TX, so the row must hold that city and state.
            long id = TestDb.AddAddress("1 Main St", "78701", "US", 1);
            PersistenceManager pm = new PersistenceManager(true);

            Addresses found = cAddress.FindAddress(pm, "1 Main St", null, "Austin", "TX", "78701", "US");
            Assert.Equal(id, found.AddressId);
            Assert.False(cAddress.isNullEntity(found));
            // An empty country still finds the row, so an empty country matches any country.
            Assert.Equal(id, cAddress.FindAddress(pm, "1 Main St", null, "Austin", "TX", "78701", "").AddressId);
            Assert.Null(cAddress.FindAddress(pm, "1 Main St", null, "Austin", "TX", "78702", "US"));
            // The null Address2 in the first lookup matches the stored row, but "Suite 2" does
            // not, so Address2 is compared as well.
            Assert.Null(cAddress.FindAddress(pm, "1 Main St", "Suite 2", "Austin", "TX", "78701", "US"));
            Assert.True(cAddress.isNullEntity(null));
        }

        [Fact]
        public void FindAddresses_CurrentCompanyAndNoCompanyOnly_ByCheckedCriteria()
        {
            // These are three rows for company 1, for no company, and for company 2.
            long own = TestDb.AddAddress("1 Main St", "78701", "US", 1);
            long shared = TestDb.AddAddress("2 Main St", "78701", "US", null);
            TestDb.AddAddress("3 Main St", "78701", "US", 2);

            // An empty filter returns the company 1 row and the row with no company, but not the
            // company 2 row.
            EntityList<Addresses> found = cAddress.FindAddresses(new PersistenceManager(true), new cAddress.cAddressFilter());
            // Zip is set but not checked, so it must be ignored; "2" and "Aus" only partly match
            // "2 Main St" and "Austin".
            cAddress.cAddressFilter filter = new cAddress.cAddressFilter { Address1 = "2", Address1_Check = true, City = "Aus", City_Check = true, Zip = "99999" };

            // The rows are sorted first because the order of the result is not part of the check.
            Assert.Equal(new[] { own, shared }, found.ConvertAll(a => a.AddressId).OrderBy(a => a));
            Assert.Equal(new[] { shared }, cAddress.FindAddresses(new PersistenceManager(true), filter).ConvertAll(a => a.AddressId));
        }

        [Fact]
        public void FilterLabels_MapToOperatorsAndUnknownToEQ()
        {
            // The last two entries show that labels must match exactly: lowercase "contains" and
            // null both fall back to EQ.
            var labels = new[]
            {
                Tuple.Create("Exact", EntityQueryOp.EQ), Tuple.Create("Starts With", EntityQueryOp.StartsWith),
                Tuple.Create("Contains", EntityQueryOp.Contains), Tuple.Create("Greater Than", EntityQueryOp.GT),
                Tuple.Create("Less Than", EntityQueryOp.LT), Tuple.Create("Greater or Equal to", EntityQueryOp.GE),
                Tuple.Create("Less Than or Equal to", EntityQueryOp.LE), Tuple.Create("Between", EntityQueryOp.Between),
                Tuple.Create("contains", EntityQueryOp.EQ), Tuple.Create((string)null, EntityQueryOp.EQ),
            };
            foreach (var label in labels)
            {
                Assert.Equal(label.Item2, cAddress.cFilterType.getOpType(label.Item1));
                // Both label maps must give the same operator for every label.
                Assert.Equal(label.Item2, cInvBuildFilterTypes.getOpType(label.Item1));
            }
        }

        [Fact]
        public void ScriptResponses_SuccessOnlyForFirstRuleAndAlreadyExistsForBoth()
        {
            // "Success" passes only the first rule. Both rules pass the duplicate-column and
            // already-exists messages and reject a missing relation.
            Assert.True(cChangeScript.isValidResponse("Success"));
            Assert.False(cChangeScript.isValidResponse2("Success"));
            foreach (string exists in new[] { "Msg 2705: Column names in each table must be unique.", "There is already an object named 'x' in the database." })
            {
                Assert.True(cChangeScript.isValidResponse(exists));
                Assert.True(cChangeScript.isValidResponse2(exists));
            }
            Assert.False(cChangeScript.isValidResponse("42P01: relation \"x\" does not exist"));
            Assert.False(cChangeScript.isValidResponse2("42P01: relation \"x\" does not exist"));
        }
    }
}
