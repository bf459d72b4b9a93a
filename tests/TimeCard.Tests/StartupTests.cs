/*
 * Tests what formTimeCard does at startup. One test runs the built program as a separate mono
 * process, and the rest call the form's private methods through Harness against the TestDb
 * database. The change-script tests put script texts into ChangeScripts.Default, run them, then
 * reload the settings and read the debug log to see which scripts stayed pending. Each of these
 * tests calls Reset in a finally block, so later tests start from the default scripts. The
 * reconcile tests give Harness a serialized DataSet as the validation cache, then read the
 * CompanyInfo and CompanyAddress rows it left behind.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using IdeaBlade.Persistence;
using IdeaBlade.Util;
using Models;
using TimeCard.Helper_Classes;
using TimeCard.Settings;
using Xunit;

namespace TimeCard.Tests
{
    /// <summary>What the form does at startup: the licence check, the change scripts, and the
    /// reconciliation of company and workstation records with the validation cache.</summary>
    public class StartupTests
    {
        public StartupTests()
        {
            TestDb.Reset();
        }

        [Fact]
        public void Start_RunsValidationAndClosesOnItsRefusal()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Runs TimeCard.exe under mono from the test output folder, with both streams
            // redirected so the test can read what it printed.
            ProcessStartInfo start = new ProcessStartInfo("mono", "TimeCard.exe") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (Process program = Process.Start(start))
            {
                // Both streams are read to the end before waiting, and these reads return only
                // once the process closes them.
                string errors = program.StandardError.ReadToEnd();
                string output = program.StandardOutput.ReadToEnd();
                // The process gets at most 60 seconds, and an exit code of 0 shows the form closed
                // without a crash after validation refused to go on.
                Assert.True(program.WaitForExit(60000));
                Assert.Equal(0, program.ExitCode);
                // The validation call must report both the demo flag and the debug-connection flag
                // as false.
                Assert.Contains("Validation stand-in called with: isDemoVersion:False debugConnection:False", errors);
                Assert.DoesNotContain("Exception", errors + output);
            }
        }

        [Fact]
        public void InitializePersistanceManager_NoDatabase_LeavesDisconnected()
        {
            using (Harness h = new Harness())
            {
                IdeaBladeConfig.XmlRdbKey key = IdeaBladeConfig.Instance.RdbKeys[0];
                string connection = key.Connection;
                // Port 1 on the local host is used so the connection fails. The finally block
                // restores the real connection, so other tests can still reach the database.
                key.Connection = "Host=127.0.0.1;Port=1;Database=timecard;Username=timecard;Password=timecard";
                try
                {
                    h.Call("InitializePersistanceManager");
                }
                finally
                {
                    key.Connection = connection;
                }
                // A failed connection must leave isConnected false and must not throw out of the
                // call.
                Assert.False(h.Get<bool>("isConnected"));
            }
        }

        [Fact]
        public void ChangeScripts_RunAtStartup_AcceptedClearedRejectedPending()
        {
            // The accepted script creates a table, the second script inserts into it, and the
            // rejected text alters a table that does not exist.
            const string accepted = "CREATE TABLE \"ScriptProbe\" (\"Id\" integer)";
            const string rejected = "ALTER TABLE \"NoSuchTable\" ADD \"Id\" integer";
            // The table is dropped first so the CREATE succeeds again on a database that has run
            // this test before.
            TestDb.Scalar("DROP TABLE IF EXISTS \"ScriptProbe\"");
            // Deleting the log means the checks below read only what this run wrote.
            File.Delete(cDebug.LogFile);
            ChangeScripts.Default.db2018_05_14_CompanyInfo = accepted;
            ChangeScripts.Default.db2018_07_16_viewInventory_1 = "INSERT INTO \"ScriptProbe\" VALUES (1)";
            ChangeScripts.Default.db2018_05_31_Inventory = rejected;
            ChangeScripts.Default.db2018_02_27_TaxCategory = rejected;
            try
            {
                using (Harness h = new Harness())
                    h.Call("ValidateDataServerInfo");
                // Reload reads the stored settings back, so the checks see what was saved and not
                // only the values held in memory.
                ChangeScripts.Default.Reload();

                // Each script runs once, and the server's result decides.
                Assert.Equal(1L, TestDb.Scalar("SELECT count(*) FROM \"ScriptProbe\""));
                // A script the server accepted is cleared to an empty string, so it does not run
                // at the next startup.
                Assert.Equal("", ChangeScripts.Default.db2018_05_14_CompanyInfo);
                // Rejected scripts keep their text and stay pending, yet the log lists them next
                // to the scripts that ran.
                Assert.Equal(rejected, ChangeScripts.Default.db2018_05_31_Inventory);
                Assert.Equal(rejected, ChangeScripts.Default.db2018_02_27_TaxCategory);
                string log = File.ReadAllText(cDebug.LogFile);
                Assert.Contains("The following change scripts were run on this database:", log);
                Assert.Contains("db2018_05_14_CompanyInfo", log);
                Assert.Contains("db2018_05_31_Inventory", log);
            }
            finally
            {
                ChangeScripts.Default.Reset();
            }
        }

        [Fact]
        public void ChangeScripts_NotConnected_StayPending()
        {
            File.Delete(cDebug.LogFile);
            ChangeScripts.Default.db2018_02_27_TaxCategory = "SELECT 1";
            try
            {
                // With a not-connected manager, the script keeps its text and the log still gets a
                // line that starts with its name and a colon.
                cChangeScript.RunScripts(new PersistenceManager(false));

                Assert.Equal("SELECT 1", ChangeScripts.Default.db2018_02_27_TaxCategory);
                Assert.Contains("db2018_02_27_TaxCategory: ", File.ReadAllText(cDebug.LogFile));
            }
            finally
            {
                ChangeScripts.Default.Reset();
            }
        }

        /// <summary>
        /// Builds the cache that validation reads: company 1, workstation WS1 pointing at address
        /// 999, and address 999. When companyIsNew is set, the company row is marked Added.
        /// </summary>
        static byte[] ValidationCache(bool companyIsNew)
        {
            DataSet set = new DataSet();
            DataRow company = Harness.Row(set, "CompanyInfo", new { CompanyCode = 1L, AllowMultiPO = true, EnableBi = true });
            if (companyIsNew)
                company.SetAdded();
            Harness.Row(set, "CompanyAddress", new { LocationId = "WS1", CompanyCode = 1L, StoreNum = "7", Phone = "555-0100", AddressId = 999L, ValidationKeyHO = "HO" });
            Harness.Row(set, "Addresses", new { AddressId = 999L, Address1 = "1 Main St", City = "Austin", State = "TX", Zip = "78701", Country = "US" });
            return Harness.Serialize(set);
        }

        static void AssertReconciled(long addressId)
        {
            Assert.Equal(true, TestDb.Scalar("SELECT \"AllowMultiPO\" FROM \"CompanyInfo\" WHERE \"CompanyCode\" = 1"));
            // The workstation must point at the local address with the same parts, not at the
            // cache's AddressId of 999.
            Assert.Equal(addressId, TestDb.Scalar("SELECT \"AddressId\" FROM \"CompanyAddress\" WHERE \"LocationId\" = 'WS1'"));
            Assert.Equal("555-0100", TestDb.Scalar("SELECT \"Phone\" FROM \"CompanyAddress\" WHERE \"LocationId\" = 'WS1'"));
        }

        [Fact]
        public void Reconcile_AddsMissingCompanyAndWorkstation()
        {
            // A second address with a different street is added first, so the match must compare
            // the address parts rather than take the first row.
            TestDb.AddAddress("9 Other Rd", "78701", "US", 1);
            long addressId = TestDb.AddAddress("1 Main St", "78701", "US", 1);

            using (Harness h = new Harness(ValidationCache(true)))
                h.Call("ValidateDataServerInfo");

            AssertReconciled(addressId);
            // When the workstation record is added, its ValidationKeyHO is copied from the cache.
            Assert.Equal("HO", TestDb.Scalar("SELECT \"ValidationKeyHO\" FROM \"CompanyAddress\" WHERE \"LocationId\" = 'WS1'"));
        }

        [Fact]
        public void Reconcile_UpdatesCompanyAndWorkstationThatDiffer()
        {
            long addressId = TestDb.AddAddress("1 Main St", "78701", "US", 1);
            // These existing rows differ from the cache (AllowMultiPO false, phone "old"), so
            // validation must update them in place.
            TestDb.Scalar("INSERT INTO \"CompanyInfo\" (\"CompanyCode\", \"AllowMultiPO\") VALUES (1, false)");
            TestDb.Scalar("INSERT INTO \"CompanyAddress\" (\"LocationId\", \"CompanyCode\", \"Phone\") VALUES ('WS1', 1, 'old')");

            using (Harness h = new Harness(ValidationCache(false)))
                h.Call("ValidateDataServerInfo");

            AssertReconciled(addressId);
            // Reconciling also sets cCompany.currentAddressId to the matched local address.
            Assert.Equal(addressId, cCompany.currentAddressId);
        }

        [Fact]
        public void ConfirmWkstData_SetsLocationIdOnlyWhenNone()
        {
            // ConfirmWkstData takes the workstation's LocationId only when cCompany.LocationId is
            // null. An id that is already set, like "WS0", stays as it is.
            TestDb.Scalar("INSERT INTO \"CompanyAddress\" (\"LocationId\", \"CompanyCode\") VALUES ('WS1', 1)");
            using (Harness h = new Harness())
            {
                CompanyAddress workstation = formTimeCard.mPersMgr.GetEntities<CompanyAddress>()[0];
                cCompany.LocationId = null;
                h.Call("ConfirmWkstData", workstation);
                Assert.Equal("WS1", cCompany.LocationId);

                cCompany.LocationId = "WS0";
                h.Call("ConfirmWkstData", workstation);
                Assert.Equal("WS0", cCompany.LocationId);
            }
        }
    }
}
