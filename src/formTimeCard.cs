/*
 * Runs a time clock form. At load it starts a separate validation process, reads tagged lines from
 * its standard output, saves them into user settings, and decrypts the cache that follows into
 * entity lists. Those lists are then reconciled against the data server, updating or inserting the
 * company and workstation records through the shared persistence manager. An employee then signs
 * in on the login page, and the time card page offers Clock In or Clock Out depending on whether
 * that employee's latest time clock record is still open. Order matters: RunValidationApp must
 * fill the settings and the byte cache before ConnectToDataServer, InitializePersistanceManager
 * and ValidateDataServerInfo read them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.IO;

using DevExpress.XtraEditors;

using TimeCard.Settings;
using TimeCard.Helper_Classes;
using Models;
using IdeaBlade.Util;
using IdeaBlade.Persistence;
using IdeaBlade.Persistence.Rdb;
using AppHelper;

namespace TimeCard
{
    public partial class formTimeCard : DevExpress.XtraEditors.XtraForm
    {
        #region Declarations
        /// <summary>
        /// Set to false in the constructor and not read anywhere else in this form.
        /// </summary>
        bool _signedIn;
        /// <summary>
        /// Set to true when validation output starts being read; it turns false on an *OFFLINE*
        /// line or when the persistence manager cannot connect, and Form1_Load warns the user in
        /// that case.
        /// </summary>
        bool isConnected;
        /// <summary>
        /// Both come from the validation output. When useDataSourceExtension is true,
        /// InitializePersistanceManager builds the manager against datasourceExtension instead of
        /// the default source.
        /// </summary>
        bool useDataSourceExtension;
        string datasourceExtension;

        /// <summary>
        /// Holds the validation cache after decryption and Base64 decoding. ConnectToDataServer
        /// restores entities from it, so it must be filled first.
        /// </summary>
        byte[] aMemArray;


        /// <summary>
        /// Static and public, so the single manager built in InitializePersistanceManager is shared
        /// by every query and save in this form.
        /// </summary>
        public static PersistenceManager mPersMgr;
        /// <summary>
        /// These lists hold entities restored from the validation cache, not from the data server.
        /// ValidateDataServerInfo compares the first entry of each against the server records.
        /// </summary>
        EntityList<CompanyInfo> vCompanyInfo;
        EntityList<InvGroup> vInvGroup;
        EntityList<CompanyAddress> vWkst;
        EntityList<Addresses> vAddress;
        EntityList<SecurityRights> vSecRights;
        EntityList<Employee> vEmployee;
        EntityList<DB_Upgrade> vDBUpgrade;
        /// <summary>
        /// Id of the server address that matches the first cached address. It is 0 when there is no
        /// cached address or no match. ConfirmWkstData and the workstation insert both write it
        /// into AddressId.
        /// </summary>
        long vAddressId;

        /// <summary>
        /// Set by Authenticate and used by the sign-in and clock handlers.
        /// </summary>
        Employee _signedInEmployee;
        EmployeeAssignStore _employeeAssignedStore;
        IdeaBladeConfig config;
        /// <summary>
        /// Copied from the text boxes in Authenticate; loginDomain holds the company code as a
        /// string.
        /// </summary>
        string loginUsername;
        string loginPassword;
        string loginDomain;

        /// <summary>
        /// Latest time clock record found by IsEmployeeClockedIn. Clock Out closes this record, so
        /// it depends on sign-in having run IsEmployeeClockedIn first.
        /// </summary>
        TimeClock _lastTimeClock;

        /// <summary>
        /// Company records fetched from the data server in ValidateDataServerInfo. The list is
        /// created lazily and refilled with ReplaceRange on each call.
        /// </summary>
        EntityList<CompanyInfo> mCompanyList;
        /// <summary>
        /// Filled at load with the CacheOnly strategy, so it holds only time clock records already
        /// in the manager's cache at that moment.
        /// </summary>
        EntityList<TimeClock> vTimeClock;

        #endregion

        public formTimeCard()
        {
            // Designer setup runs first so every control exists before ResetState or any event
            // handler touches it.
            InitializeComponent();
            _signedIn = false;
        }

        #region Methods:

        #region Startup Methods:

        #region Persistence Manager

        /// <summary>
        /// Creates Persistence Manager Instances
        /// </summary>
        void InitializePersistanceManager()
        {
            // Reads the configuration singleton. ConnectToDataServer has already written
            // RemoteBaseUrl during validation, so this log line shows the URL that validation
            // selected.
            IdeaBladeConfig config =  IdeaBladeConfig.Instance;
            cDebug.log_Connection("Remote Base URL (Before PM Create): " + config.Remoting.RemoteBaseUrl);

            // With a data source extension, the manager is restricted to that data source. A test
            // Connect and CompanyAddress fetch probe it; if either fails, the manager is
            // disconnected and the general connect below tries again.
            if (useDataSourceExtension)
            {
                mPersMgr = new IdeaBlade.Persistence.PersistenceManager(false, datasourceExtension, IdeaBlade.Persistence.PersistenceServiceOption.StrictDataSource | IdeaBlade.Persistence.PersistenceServiceOption.DataSourceOnly);
                try
                {
                    mPersMgr.Connect();
                    mPersMgr.GetEntities<CompanyAddress>(QueryStrategy.Normal);    
                }
                catch {
                    mPersMgr.Disconnect();
                }
                
            }
            else
            {
                mPersMgr = new IdeaBlade.Persistence.PersistenceManager(false);
            }
            // A failed connect clears isConnected so Form1_Load can warn the user. The exception
            // is logged and not rethrown.
            try
            {
                PersistenceManagerConnect();
                cDebug.log_Connection("Data PersistenceManager Connected.");
            }
            catch (Exception ex)
            {
                isConnected = false;
                cDebug.DefaultExceptionLogging(ex, "Exception Connecting Data PersistenceManager", cDebug.LogSeverity.Medium);
            }
        }

        private void PersistenceManagerConnect()
        {
            // Connects only when needed, since the extension branch may already have connected the
            // manager.
            if (!mPersMgr.IsConnected)
                mPersMgr.Connect();
        }

        #endregion

        /// <summary>
        /// Validates & loads basic information begining the form life cycle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Clears the login fields and selects the login page before any validation runs.
            ResetState();
            
            // Nothing else loads unless the validation output reported isValid as true. An
            // *Invalid* reply also closes the form.
            if (StartValidation())
            {
                InitializePersistanceManager();
                // Runs after the manager exists because it queries and saves through mPersMgr, and
                // it needs the lists that ConnectToDataServer restored.
                ValidateDataServerInfo();
                // The form stays open when not connected. The warning is the only effect, and the
                // fetches below still run.
                if (!isConnected)
                {
                    System.Windows.Forms.MessageBox.Show("App is not in a connected state!", "Connection Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                vTimeClock = mPersMgr.GetEntities<TimeClock>(QueryStrategy.CacheOnly);
                EntityList<Employee> ee = new EntityList<Employee>();
                // Fetches employees through mPersMgr with the Normal strategy. The local list is
                // not kept after Load returns.
                ee.ReplaceRange(mPersMgr.GetEntities<Employee>(QueryStrategy.Normal));
            }
        }

        private bool StartValidation()
        {
            bool returnValue = false;
            // This will run the validation program that handles validating against the Validation server
            // and retrieving the cached data during offline mode.

            IdeaBladeConfig config = IdeaBladeConfig.Instance;
            // Remote persistence is switched on for the validation step. ConnectToDataServer later
            // overwrites it with the value saved from the validation output.
            config.Remoting.RemotePersistenceEnabled = true;

            // Validation will assign values to the PersistenceSettings in TimeCard
            if (RunValidationApp())
            { // Create PersistenceManager
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads the saved setting. RunValidationApp overwrites it just before calling
        /// ConnectToDataServer unless the reply was offline; in the offline case the previously
        /// saved value is used.
        /// </summary>
        bool ValidateGetRemotePersistenceEnabled()
        {
            return TimeCard.Settings.PersistenceSettings.Default.RemotePersistenceEnabled;
        }

        /// <summary>
        /// Same source and timing as ValidateGetRemotePersistenceEnabled, but for the server URL.
        /// </summary>
        string ValidateGetRemoteBaseUrl()
        {
            return TimeCard.Settings.PersistenceSettings.Default.RemoteBaseUrl;
        }


        /// <summary>
        /// Restores the validation cache into the entity list fields, then pushes the saved remote
        /// settings into the configuration singleton and marks the program as LAN or online. Only
        /// PersistenceServerException is caught here; other exceptions reach the catch in
        /// RunValidationApp.
        /// </summary>
        private bool ConnectToDataServer()
        {
            try
            {
                bool enableRemotePersistence = ValidateGetRemotePersistenceEnabled();
                string remoteBaseUrl = ValidateGetRemoteBaseUrl();

                try
                {
                    // The cache is restored only when validation did not report offline. After an
                    // offline reply, the lists keep whatever they held before, which is null on
                    // first use.
                    if (isConnected)
                    {
                        // A throwaway manager receives the restored entity set, and each list is
                        // then filled from that manager's cache only.
                        IdeaBlade.Persistence.PersistenceManager pm = new IdeaBlade.Persistence.PersistenceManager(false);
                        MemoryStream memStm = new MemoryStream(aMemArray);
                        pm.RestoreEntitySet(memStm, RestoreStrategy.Normal, true);

                        // Each list is created only once, so repeated calls reuse the same
                        // instances and ReplaceRange swaps their contents.
                        if (vCompanyInfo == null)
                            vCompanyInfo = new EntityList<CompanyInfo>();
                        if (vWkst == null)
                            vWkst = new EntityList<CompanyAddress>();
                        if (vAddress == null)
                            vAddress = new EntityList<Addresses>();
                        if (vDBUpgrade == null)
                            vDBUpgrade = new EntityList<DB_Upgrade>();
                        if (vSecRights == null)
                            vSecRights = new EntityList<SecurityRights>();
                        if (vInvGroup == null)
                            vInvGroup = new EntityList<InvGroup>();
                        if (vEmployee == null)
                            vEmployee = new EntityList<Employee>();

                        vCompanyInfo.ReplaceRange(pm.GetEntities<CompanyInfo>(QueryStrategy.CacheOnly));
                        vWkst.ReplaceRange(pm.GetEntities<CompanyAddress>(QueryStrategy.CacheOnly));
                        vAddress.ReplaceRange(pm.GetEntities<Addresses>(QueryStrategy.CacheOnly));
                        vDBUpgrade.ReplaceRange(pm.GetEntities<DB_Upgrade>(QueryStrategy.CacheOnly));
                        vSecRights.ReplaceRange(pm.GetEntities<SecurityRights>(QueryStrategy.CacheOnly));
                        vEmployee.ReplaceRange(pm.GetEntities<Employee>(QueryStrategy.CacheOnly));
                        vInvGroup.ReplaceRange(pm.GetEntities<InvGroup>(QueryStrategy.CacheOnly));

                    }
                }
                catch(Exception ex) {
                    // Restore failures are logged but do not stop the configuration steps below.
                    string message = ex.Message;
                    cDebug.DefaultExceptionLogging(ex, "Error while restoring the validation cache", cDebug.LogSeverity.High);
                }

                cDebug.log_Connection("Checking Data Server Settings set in IdeaBladeConfig Instance.");
                config = IdeaBladeConfig.Instance;
                // Applies the saved remote settings, so they are in place when
                // InitializePersistanceManager later creates mPersMgr.
                config.Remoting.RemotePersistenceEnabled = enableRemotePersistence;
                config.Remoting.RemoteBaseUrl = remoteBaseUrl;


                cDebug.log_Connection("Data Server Settings set in IdeaBladeConfig Instance.");
                cDebug.log_Connection("Data Server Url: " + PersistenceService.RemoteBaseURL);

                // Manage Connection String if LAN installed version
                if (!config.Remoting.RemotePersistenceEnabled)
                {

                    cDebug.log_Connection("Data Server is LAN. Validating Connection String.");
                    
                    // Used to indicate Program is running as a LAN version
                    TimeCard.Settings.CompanySettings.Default.isLAN = true;

                    // Used to validate which parent program is running the validation program.
                    TimeCard.Settings.CompanySettings.Default.ProgramName = "StoreMasterPOS HeadOffice";
                    // The window title follows the program name set just above.
                    this.Text = TimeCard.Settings.CompanySettings.Default.ProgramName;

                    string key = ChangeSettings.ViewKey();

                    // Only the first RDB key's connection is replaced, using
                    // ChangeSettings.ViewKey(). With no keys configured, nothing is changed here.
                    if (config.RdbKeys.Count > 0)
                    {
                        IdeaBladeConfig.XmlRdbKey xmlRdbKeyConfigItem = config.RdbKeys[0];
                        xmlRdbKeyConfigItem.Connection = ChangeSettings.ViewKey();
                    }  // no else, for should throw an exception if rdb config is 0
                }
                else
                {
                    // Used to indicate Program is running as an Online version
                    TimeCard.Settings.CompanySettings.Default.isLAN = false;

                    // Used to validate which Program is running the validation program.
                    TimeCard.Settings.CompanySettings.Default.ProgramName = "TimeCard";
                    this.Text = TimeCard.Settings.CompanySettings.Default.ProgramName;
                }

                // Returns true even when the cache restore failed, because that failure was
                // already handled in the inner catch.
                return true;
            }
            catch (PersistenceServerException ex)
            {
                System.Windows.Forms.MessageBox.Show("Connection to the server failed. Please contact either a sysadmin or support");
                cDebug.DefaultExceptionLogging(ex, "Error while connecting to server", cDebug.LogSeverity.High);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Reconciles the cached company and workstation records with the data server after the
        /// change scripts run. Existing server rows are updated field by field, and missing ones
        /// are inserted from the cache. Each save failure is logged and processing continues.
        /// </summary>
        private void ValidateDataServerInfo()
        {
            cChangeScript.RunScripts(mPersMgr);

            // VALIDATION: CompanyInfo
            if (vCompanyInfo?.Count > 0)
            {
                if (mCompanyList == null)
                    mCompanyList = new EntityList<CompanyInfo>();
                // Queried with DataSourceThenCache. When the server has no company row, the cached
                // one is added and saved instead.
                mCompanyList.ReplaceRange(cCompanyInfo.getCurrent(QueryStrategy.DataSourceThenCache, mPersMgr));

                if (mCompanyList.Count > 0)
                {
                    CompanyInfo currentCompany = mCompanyList[0];
                    ConfirmCompanyInfoData(currentCompany);
                }
                else
                {
                    CompanyInfo newCompany = vCompanyInfo[0];
                    mCompanyList.Add(newCompany);
                    try
                    {
                        mPersMgr.SaveChanges(mCompanyList);
                    }
                    catch (Exception ex)
                    {
                        cDebug.log_True("Validating CompanyInfo on Data Server Failed. Exception: " + ex.Message);
                    }
                }
            }

            // Computed before the workstation step because ConfirmWkstData and the insert branch
            // both write vAddressId. A null result from FindAddress leaves 0.
            if (vAddress?.Count > 0)
                vAddressId = cAddress.FindAddress(mPersMgr, vAddress[0].Address1, vAddress[0].Address2, vAddress[0].City, vAddress[0].State, vAddress[0].Zip, vAddress[0].Country)?.AddressId ?? 0;

            // VALIDATION: Workstation
            if (vWkst?.Count > 0)
            {
                // Key values taken from the first cached workstation row for the server query.
                long? companyCode = vWkst[0].CompanyCode;
                string storeNum = vWkst[0].StoreNum;
                string locationId = vWkst[0].LocationId;

                EntityList<CompanyAddress> current_wkst = new EntityList<CompanyAddress>();

                RdbQuery query = new RdbQuery(typeof(CompanyAddress));
                query.AddClause(CompanyAddress.CompanyCodeEntityColumn, EntityQueryOp.EQ, companyCode);
                query.AddClause(CompanyAddress.LocationIdEntityColumn, EntityQueryOp.EQ, storeNum);
                query.AddClause(CompanyAddress.LocationIdEntityColumn, EntityQueryOp.EQ, locationId);
                query.AddOperator(EntityBooleanOp.Or);


                current_wkst.ReplaceRange(mPersMgr.GetEntities<CompanyAddress>(query));
                if (current_wkst.Count > 0)
                {
                    CompanyAddress current_wkst_Row = current_wkst[0];
                    ConfirmWkstData(current_wkst_Row);
                }
                else
                {
                    // The cached ValidationKeyHO value is kept aside before the import, because
                    // RejectChanges below reverts the row and would lose it.
                    string hoKey = vWkst[0].ValidationKeyHO;
                    // Importing with OverwriteChanges places the cached row into mPersMgr so the
                    // repeated query can find it.
                    mPersMgr.ImportEntities(vWkst, MergeStrategy.OverwriteChanges);

                    try
                    {
                        
                        current_wkst.ReplaceRange(mPersMgr.GetEntities<CompanyAddress>(query));
                        // An imported row comes back Modified or Unchanged, and either way it is
                        // marked Added so SaveChanges inserts it on the server. For example, a
                        // Modified row is reverted with RejectChanges, set to Added, and given
                        // back its ValidationKeyHO. If the query still returns nothing, indexing
                        // [0] throws and the catch below logs it.
                        if (current_wkst[0].RowState == DataRowState.Modified)
                        {
                            cDebug.log_True("New Workstation record identified. Setting RowState to Added.");
                            current_wkst[0].RejectChanges();
                            current_wkst[0].SetAdded();
                            current_wkst[0].ValidationKeyHO = hoKey;
                        }
                        else if (current_wkst[0].RowState == DataRowState.Unchanged)
                        {
                            cDebug.log_True("New Workstation record identified. Setting RowState to Added.");
                            current_wkst[0].SetAdded();
                        }
                        
                        // Links the new row to the matched server address, or to 0 when none
                        // matched.
                        current_wkst[0].AddressId = vAddressId;
                        mPersMgr.SaveChanges(current_wkst);
                    }
                    catch (Exception ex)
                    {
                        cDebug.log_True("Validating Workstation on Data Server Failed. Exception: " + ex.Message);
                    }
                }
            }

        }

        /// <summary>
        /// Copies each listed setting from the first cached company onto the server record
        /// pCompany, and saves only if at least one value differed. A null or empty StartDayOfWeek
        /// is set to Sunday without counting as a change. cCompany.aCurrentCompany is assigned only
        /// while it is still null.
        /// </summary>
        private bool ConfirmCompanyInfoData(CompanyInfo pCompany)
        {
            if (vCompanyInfo.Count > 0)
            {
                bool blnChanged = false;
                CompanyInfo vCompany = vCompanyInfo[0];


                if (pCompany.AllowMultiPO != vCompany.AllowMultiPO)
                {
                    pCompany.AllowMultiPO = vCompany.AllowMultiPO;
                    blnChanged = true;
                }

                if (pCompany.AllowMultiVendor != vCompany.AllowMultiVendor)
                {
                    pCompany.AllowMultiVendor = vCompany.AllowMultiVendor;
                    blnChanged = true;
                }

                if (pCompany.MaintenanceThrough != vCompany.MaintenanceThrough)
                {
                    pCompany.MaintenanceThrough = vCompany.MaintenanceThrough;
                    blnChanged = true;
                }

                if (pCompany.EnableSalesOrders != vCompany.EnableSalesOrders)
                {
                    pCompany.EnableSalesOrders = vCompany.EnableSalesOrders;
                    blnChanged = true;
                }

                if (pCompany.EnableEstimates != vCompany.EnableEstimates)
                {
                    pCompany.EnableEstimates = vCompany.EnableEstimates;
                    blnChanged = true;
                }

                if (pCompany.EnableServiceOrders != vCompany.EnableServiceOrders)
                {
                    pCompany.EnableServiceOrders = vCompany.EnableServiceOrders;
                    blnChanged = true;
                }

                if (pCompany.EnableTransfers != vCompany.EnableTransfers)
                {
                    pCompany.EnableTransfers = vCompany.EnableTransfers;
                    blnChanged = true;
                }
                if (pCompany.WebOrderAllowed != vCompany.WebOrderAllowed)
                {
                    pCompany.WebOrderAllowed = vCompany.WebOrderAllowed;
                    blnChanged = true;
                }
                // Uses | so both comparisons are evaluated. This default alone does not trigger a
                // save.
                if (pCompany.StartDayOfWeek == null | pCompany.StartDayOfWeek == "")
                {
                    pCompany.StartDayOfWeek = System.DayOfWeek.Sunday.ToString();
                }
                if (pCompany.PingIpAddress != vCompany.PingIpAddress)
                {
                    pCompany.PingIpAddress = vCompany.PingIpAddress;
                    blnChanged = true;
                }
                if (pCompany.AllowRtLoyalty != vCompany.AllowRtLoyalty)
                {
                    pCompany.AllowRtLoyalty = vCompany.AllowRtLoyalty;
                    blnChanged = true;
                }
                if (pCompany.EnableBi != vCompany.EnableBi)
                {
                    pCompany.EnableBi = vCompany.EnableBi;
                    blnChanged = true;
                }

                // An Unchanged record is marked Modified even when no field differed, but it is
                // still saved only when blnChanged is true.
                if (pCompany.RowState == DataRowState.Unchanged)
                    pCompany.SetModified();

                if (blnChanged)
                {
                    EntityList<CompanyInfo> eList = new EntityList<CompanyInfo>();
                    eList.Add(pCompany);
                    try
                    {
                        // Saved through cPersMgr.SaveChanges_base with a one-item list, rather
                        // than through mPersMgr.SaveChanges as the workstation is.
                        cPersMgr.SaveChanges_base(mPersMgr, eList);
                    }
                    catch (Exception ex)
                    {
                        cDebug.log_True("Validating CompanyInfo on Data Server Failed. Exception: " + ex.Message);
                    }
                }
                // The first company confirmed becomes the current one; later calls do not replace
                // it.
                if (cCompany.aCurrentCompany == null)
                {
                    cCompany.aCurrentCompany = pCompany;
                }
            }



            return pCompany != null ? true : false;
        }


        /// <summary>
        /// Applies the same pattern to the workstation. Fields from the first cached row are copied
        /// onto pWkst, AddressId is compared against vAddressId rather than the cached row, and the
        /// record is saved only when something differed.
        /// </summary>
        private void ConfirmWkstData(CompanyAddress pWkst)
        {
            if (vWkst.Count > 0)
            {
                bool blnChanged = false;
                CompanyAddress vWkst_Row = vWkst[0];

                if (pWkst.ActiveFromDate != vWkst_Row.ActiveFromDate)
                {
                    pWkst.ActiveFromDate = vWkst_Row.ActiveFromDate;
                    blnChanged = true;
                }
                if (pWkst.ActiveToDate != vWkst_Row.ActiveToDate)
                {
                    pWkst.ActiveToDate = vWkst_Row.ActiveToDate;
                    blnChanged = true;
                }
                // vAddressId must already be computed, which is why ValidateDataServerInfo sets it
                // before calling this. Example: a server AddressId of 7 with vAddressId 0 is
                // overwritten with 0 and saved.
                if (pWkst.AddressId != vAddressId)
                {
                    pWkst.AddressId = vAddressId;
                    blnChanged = true;
                }
                if (pWkst.AllowHeadOffice != vWkst_Row.AllowHeadOffice)
                {
                    pWkst.AllowHeadOffice = vWkst_Row.AllowHeadOffice;
                    blnChanged = true;
                }

                if (pWkst.Inactive != vWkst_Row.Inactive)
                {
                    pWkst.Inactive = vWkst_Row.Inactive;
                    blnChanged = true;
                }
                if (pWkst.InvGroupId != vWkst_Row.InvGroupId)
                {
                    pWkst.InvGroupId = vWkst_Row.InvGroupId;
                    blnChanged = true;
                }
                if (pWkst.Phone != vWkst_Row.Phone)
                {
                    pWkst.Phone = vWkst_Row.Phone;
                    blnChanged = true;
                }
                if (pWkst.TimesActivated != vWkst_Row.TimesActivated)
                {
                    pWkst.TimesActivated = vWkst_Row.TimesActivated;
                    blnChanged = true;
                }
                if (pWkst.ClearKey != vWkst_Row.ClearKey)
                {
                    pWkst.ClearKey = vWkst_Row.ClearKey;
                    blnChanged = true;
                }
                if (pWkst.AllowPOS != vWkst_Row.AllowPOS)
                {
                    pWkst.AllowPOS = vWkst_Row.AllowPOS;
                    blnChanged = true;
                }
                if (pWkst.AllowPI != vWkst_Row.AllowPI)
                {
                    pWkst.AllowPI = vWkst_Row.AllowPI;
                    blnChanged = true;
                }
                if (pWkst.AllowWOM != vWkst_Row.AllowWOM)
                {
                    pWkst.AllowWOM = vWkst_Row.AllowWOM;
                    blnChanged = true;
                }

                if (blnChanged)
                {
                    EntityList<CompanyAddress> eList = new EntityList<CompanyAddress>();
                    eList.Add(pWkst);
                    try
                    {
                        mPersMgr.SaveChanges(eList);
                    }
                    catch (Exception ex)
                    {
                        cDebug.DefaultExceptionLogging(ex, cDebug.LogSeverity.Low);
                    }
                }

                // Runs whenever a cached row exists, even with no changes. LocationId is filled
                // only when it is still null.
                cCompany.currentAddressId = vAddressId;
                if (cCompany.LocationId == null)
                    cCompany.LocationId = pWkst.LocationId;
            }
            cDebug.log_General("ConfirmWkstData");
        }



        /// <summary>
        /// This method will run the validation exe in order to get the information
        /// needed by the TimeCard app.
        /// </summary>
        /// <returns>True if in a valid state to start app</returns>
        private bool RunValidationApp()
        {
            // The start time is used only in the final log line.
            DateTime preMethod = System.DateTime.Now;
            bool returnValue = false;

            string fileName = "Validation.exe";
            Process validationProcess = new Process();
            validationProcess.StartInfo.FileName = fileName;
            validationProcess.StartInfo.UseShellExecute = false; // don't show console window
            validationProcess.StartInfo.RedirectStandardInput = true; // make console output visable
            validationProcess.StartInfo.RedirectStandardOutput = true; // make console output visable

            // Arguments are built as name:value pairs, each followed by a single space, for
            // example "isDemoVersion:False debugConnection:True ". bool.ToString produces True or
            // False.
            string startArguments = "isDemoVersion:" + false.ToString() + " ";
            startArguments = startArguments + "debugConnection:" + TimeCard.Settings.DebugSettings.Default.Connection.ToString() + " ";
            startArguments = startArguments + "debugDBVersion:" + TimeCard.Settings.DebugSettings.Default.DatabaseVersion.ToString() + " ";
            startArguments = startArguments + "reqDBVersion:" + TimeCard.Settings.AppSettings.Default.reqDBVersion + " ";
            startArguments = startArguments + "currDBVersion:" + TimeCard.Settings.AppSettings.Default.currDBVersion + " ";
            // & evaluates both checks, so the key is added only when it is neither null nor empty.
            if (TimeCard.Settings.CompanySettings.Default.ValidationKey != null & TimeCard.Settings.CompanySettings.Default.ValidationKey != "")
                startArguments = startArguments + "ValidationKey:" + TimeCard.Settings.CompanySettings.Default.ValidationKey + " ";
            startArguments = startArguments + "RemotePersistenceEnabled:" + TimeCard.Settings.PersistenceSettings.Default.RemotePersistenceEnabled.ToString() + " ";
            startArguments = startArguments + "RemoteBaseUrl:" + TimeCard.Settings.PersistenceSettings.Default.RemoteBaseUrl + " ";

            validationProcess.StartInfo.Arguments = startArguments;
            // Started before reading. The output is then read synchronously on this thread.
            validationProcess.Start();

            try
            {
                StreamReader myOutput = validationProcess.StandardOutput;
                string outputLine = "";

                // Defaults used when a tag is missing. They are persisted only if the reply is not
                // offline.
                long companyCode = 0;
                string currentStoreNum = "";
                string cacheKey = "";
                long invGroupId = 0;
                long reqDBVersion = 0;
                string validationKey = "";
                DateTime lastConnectionTime = new DateTime(2009, 1, 1);
                bool _useDataSourceExtension = false;
                string _datasourceExtension = "";
                bool remotePersistenceEnabled = false;
                string remoteBaseUrl = "";

                bool Result = true;
                // Assumed connected until an *OFFLINE* line arrives.
                isConnected = true;
                // Reads tag lines until "Cache Follows", "*Invalid*" or "*OFFLINE*", ignoring
                // lines it does not recognise. If the stream ends first, ReadLine returns null,
                // StartsWith throws, and the catch below shows the message.
                do
                {
                    // This is our first output line, we'll use this to validate if everything is cool
                    outputLine = myOutput.ReadLine();

                    // Assign Company Code Value
                    if (outputLine.StartsWith("CompanyCode:"))
                    {
                        // Replace removes the tag and leaves the value. Example: the line
                        // "CompanyCode:42" leaves "42", which cConvert.ToInt64 turns into 42.
                        string tempDataRead = outputLine.Replace("CompanyCode:", "");
                        companyCode = cConvert.ToInt64(tempDataRead);
                    } // Assign Store Number
                    else if (outputLine.StartsWith("CurrentStoreNum:"))
                    {
                        string tempDataRead = outputLine.Replace("CurrentStoreNum:", "");
                        currentStoreNum = tempDataRead;
                    } // Assign Cache Key
                    else if (outputLine.StartsWith("CacheKey:"))
                    {
                        string tempDataRead = outputLine.Replace("CacheKey:", "");
                        cacheKey = tempDataRead;
                    } // Assign Inv Group Id
                    else if (outputLine.StartsWith("InvGroupId:"))
                    {
                        string tempDataRead = outputLine.Replace("InvGroupId:", "");
                        invGroupId = cConvert.ToInt64(tempDataRead);
                    }
                    else if (outputLine.StartsWith("reqDBVersion:"))
                    {
                        string tempDataRead = outputLine.Replace("reqDBVersion:", "");
                        reqDBVersion = cConvert.ToInt64(tempDataRead);
                    }
                    // Assign Validation Key -  needed for if the database structure does not have one.
                    else if (outputLine.StartsWith("ValidationKey:"))
                    {
                        string tempDataRead = outputLine.Replace("ValidationKey:", "");
                        validationKey = tempDataRead;
                    } // Assign Last Connection Time
                    else if (outputLine.StartsWith("LastConnectionTime:"))
                    {
                        string tempDataRead = outputLine.Replace("LastConnectionTime:", "");
                        lastConnectionTime = cConvert.ToDateTime(tempDataRead);
                    }
                    // Assign Use Data Source
                    else if (outputLine.StartsWith("useDataSourceExtension:"))
                    {
                        string tempDataRead = outputLine.Replace("useDataSourceExtension:", "");
                        _useDataSourceExtension = cConvert.ToBool(tempDataRead);
                    }
                    // Assign Data Source
                    else if (outputLine.StartsWith("datasourceExtension:"))
                    {
                        string tempDataRead = outputLine.Replace("datasourceExtension:", "");
                        _datasourceExtension = tempDataRead;
                    } // Assign Changes allowed
                    else if (outputLine.StartsWith("isValid:"))
                    {
                        string tempDataRead = outputLine.Replace("isValid:", "");
                        // This is the only line that sets returnValue, so a reply without it
                        // counts as a failed validation.
                        returnValue = cConvert.ToBool(tempDataRead);
                    }
                    else if (outputLine.StartsWith("RemotePersistenceEnabled:"))
                    {
                        string tempDataRead = outputLine.Replace("RemotePersistenceEnabled:", "");
                        remotePersistenceEnabled = cConvert.ToBool(tempDataRead);
                    }
                    else if (outputLine.StartsWith("RemoteBaseUrl:"))
                    {
                        string tempDataRead = outputLine.Replace("RemoteBaseUrl:", "");
                        remoteBaseUrl = tempDataRead;
                    }
                    // Validation was unable to create database connection or webservice connection
                    // Therefore an offline event has to occur
                    else if (outputLine.StartsWith("*OFFLINE*"))
                    {
                        // Offline stops reading tags. The cache is still decoded below, but no
                        // settings are saved, and ConnectToDataServer skips the restore because
                        // isConnected is false.
                        Result = false;
                        isConnected = false;
                        break;
                    }
                } while (outputLine != "Cache Follows" & outputLine != "*Invalid*" & outputLine != "*OFFLINE*");

                // This indicates that this program is in a valid state to continue.
                if (outputLine == "*Invalid*")
                {
                    // Closing the form ends startup, and returnValue is false, so Form1_Load skips
                    // the rest.
                    returnValue = false;
                    this.Close();
                }
                else
                {
                    // Settings from the reply are saved only when no offline line arrived. The
                    // validation key is kept unless a new non-empty one was sent.
                    if (Result)
                    {
                        // Persist Validated Data & next cache key
                        TimeCard.Settings.CompanySettings.Default.CompanyCode = companyCode;
                        TimeCard.Settings.CompanySettings.Default.CurrentStoreNum = currentStoreNum;
                        TimeCard.Settings.CompanySettings.Default.CacheKey = cacheKey;
                        TimeCard.Settings.CompanySettings.Default.InvGroupId = invGroupId;
                        TimeCard.Settings.AppSettings.Default.reqDBVersion = reqDBVersion;
                        if (validationKey != "")
                            TimeCard.Settings.CompanySettings.Default.ValidationKey = validationKey;
                        TimeCard.Settings.AuthSettings.Default.LastConnectionTime = lastConnectionTime;
                        // These two stay in fields for InitializePersistanceManager and are not
                        // written to settings.
                        useDataSourceExtension = _useDataSourceExtension;
                        datasourceExtension = _datasourceExtension;
                        TimeCard.Settings.PersistenceSettings.Default.RemotePersistenceEnabled = remotePersistenceEnabled;
                        TimeCard.Settings.PersistenceSettings.Default.RemoteBaseUrl = remoteBaseUrl;

                        // Save User Scope Settings for future usage.
                        TimeCard.Settings.PersistenceSettings.Default.Save();
                        TimeCard.Settings.CompanySettings.Default.Save();
                    }

                    // Start Connecting to Data
                    string decryptedCache = myOutput.ReadToEnd();
                    string cache = IdeaBlade.Util.CryptoFns.SimpleDESDecrypt(decryptedCache, "DES_KEY_PLACEHOLDER");
                    decryptedCache = cache;
                    aMemArray = Convert.FromBase64String(decryptedCache); // Need to convert from Base64 String (binary cache) to ByteArray which is accepted by the RestoreEntitySet method

                    // Called here so the restored lists and remote settings exist before
                    // Form1_Load creates the manager.
                    ConnectToDataServer();
                }
            }
            catch (Exception ex) // Error in retrieving data from validation.exe
            {
                // Any failure while reading the output, decrypting or decoding lands here.
                // returnValue keeps whatever an isValid line had set.
                cDebug.DefaultExceptionLogging(ex, "Error while connecting to validation", cDebug.LogSeverity.High);
                string message = ex.Message;
                MessageBox.Show(message);
            }
            cDebug.log_General("RunValidationApp " + preMethod);
            return returnValue;
        }

        #region Login

        private bool IsEmployeeClockedIn()
        {
            // Looks at the latest time clock record for this employee over the last two months up
            // to now. Example: a record with CheckIn set and no CheckOut gives true; no record, or
            // a record with a CheckOut, gives false.
            _lastTimeClock = cTimeClock.get_LastTimeClock(mPersMgr, _signedInEmployee.EmployeeId, DateTime.Now.AddMonths(-2), DateTime.Now, _signedInEmployee.UserName);
            return _lastTimeClock == null ? false : !_lastTimeClock.CheckOut.HasValue;
        }

        /// <summary>
        /// Looks up the employee by user name, encrypted password, and company code as the domain.
        /// Sign-in succeeds only when the result is not a null entity and both error labels are
        /// hidden.
        /// </summary>
        private bool Authenticate()
        {
            loginUsername = txtUsername.Text;
            loginPassword = txtPassword.Text;
            // cCompany.CompanyCode is converted to text because the lookup takes the domain as a
            // string.
            loginDomain = cConvert.ToString(cCompany.CompanyCode);

            var entities = mPersMgr.GetEntities<Employee>();
            var s1 = entities.Where(p => p.UserName == loginUsername);

            // The typed password goes through cEmployee.EncryptPassword before the lookup, so the
            // comparison is made against its encrypted form.
            _signedInEmployee = cEmployee.getUser_Single(mPersMgr, loginUsername, cEmployee.EncryptPassword(loginPassword), loginDomain);

            if (_signedInEmployee != null)
            {
                if (!cEmployee.isNullEntity(_signedInEmployee))
                {
                    lblEmployeeIdError.Visible = string.IsNullOrWhiteSpace(txtUsername.Text);
                    lblPasswordError.Visible = string.IsNullOrWhiteSpace(txtPassword.Text);
                }
            }

            // Example: a matching user ID and password with both boxes filled returns true; a
            // lookup that yields a null entity returns false.
            return !lblPasswordError.Visible && !lblEmployeeIdError.Visible && !cEmployee.isNullEntity(_signedInEmployee);
        }

        #endregion

        #region ControlMethods
        /// <summary>
        /// Returns the form to its signed-out state: empty login boxes, hidden errors, all three
        /// time card buttons disabled, and the login page selected. Sign-out, successful clock in
        /// and clock out all call it.
        /// </summary>
        private void ResetState()
        {
            // Configuring Login Panel
            txtPassword.Text = string.Empty;
            txtUsername.Text = string.Empty;
            lblEmployeeIdError.Visible = false;
            lblPasswordError.Visible = false;

            // Configuring Time Card Options Panel
            btnSignOut.Enabled = false;
            btnClockIn.Enabled = false;
            btnClockOut.Enabled = false;

            // Resetting display panels
            xtraTabControl1.SelectedTabPage = xtraTabLogin;
            
            // Disposing Data
            lblUserFullName.Text = string.Empty;
        }

        #endregion

        #endregion

        #region Events:
        /// <summary>
        /// Closes the record found at sign-in. The chained assignment gives CheckOut and the
        /// employee's LastCheckOut the same timestamp, both entities are saved in one call, and the
        /// form returns to login. If the record already has a CheckOut, nothing happens.
        /// </summary>
        private void btnClockOut_Click_1(object sender, EventArgs e)
        {
            if (!_lastTimeClock.CheckOut.HasValue)
            {
                _lastTimeClock.CheckOut = _signedInEmployee.LastCheckOut = System.DateTime.Now;
                _signedInEmployee.IsClockedIn = false;
                cPersMgr.SaveChanges_base(mPersMgr, new Entity[] { _lastTimeClock, _signedInEmployee });
                ResetState();
            }
        }

        private void btnSignOut_Click(object sender, EventArgs e)
        {
            ResetState();
        }

        /// <summary>
        /// On success the time card page is shown, and exactly one of Clock In and Clock Out is
        /// enabled, chosen by IsEmployeeClockedIn. On failure only the password box is cleared.
        /// This button is the form's AcceptButton, so pressing Enter in the login boxes also runs
        /// it.
        /// </summary>
        private void btnSignIn_Click(object sender, EventArgs e)
        {
            if (Authenticate())
            {
                lblEmployeeIdError.Visible = false;
                lblPasswordError.Visible = false;
                xtraTabControl1.SelectedTabPage = tabTimeCard;
                // Time Card option management
                btnSignOut.Enabled = true;
                btnClockOut.Enabled = IsEmployeeClockedIn();
                btnClockIn.Enabled = !btnClockOut.Enabled;

                // Label display
                lblUserFullName.Text = _signedInEmployee.FullName;
                // The store number comes from cCompany.CurrentStoreNum.
                lblstore.Text = "Store Number: " + cCompany.CurrentStoreNum;

            }
            else
            {
                txtPassword.Text = string.Empty;
            }

        }

        private void txtUsername_Leave(object sender, EventArgs e)
        {
            // Keeps the password box disabled while the user ID is blank or whitespace.
            lblEmployeeIdError.Visible = string.IsNullOrWhiteSpace(txtUsername.Text);
            txtPassword.Enabled = !lblEmployeeIdError.Visible;

        }

        private void txtPassword_Leave(object sender, EventArgs e)
        {
            // Shows the password error when focus leaves an empty or whitespace password.
            lblPasswordError.Visible = string.IsNullOrWhiteSpace(txtPassword.Text);
        }

        private void btnClockIn_Click(object sender, EventArgs e)
        {
            // Creates a new time clock record with the company code, the current employee, the
            // check-in time and the first cached workstation's LocationId, then marks the employee
            // as clocked in.
            TimeClock tc = TimeClock.Create(mPersMgr, cCompany.CompanyCode);
            tc.Employee = _signedInEmployee;
            tc.EmployeeId = _signedInEmployee.EmployeeId;
            tc.CheckIn = System.DateTime.Now;
            tc.LocationId = vWkst[0].LocationId;
            _signedInEmployee.IsClockedIn = true;

            try
            {
                // Ids are fixed up before saving. On failure the message is shown and the save is
                // skipped.
                mPersMgr.ForceIdFixup();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            EntityList<Entity> eList = new EntityList<Entity>();
            eList.Add(tc);
            eList.Add(_signedInEmployee);

            // The new record and the employee go into a single save through
            // cPersMgr.SaveChanges_base.
            SaveResult sr = cPersMgr.SaveChanges_base(mPersMgr, eList);

            // Success is judged by the text form of the SaveResult. Any other text shows the error
            // and leaves the time card page as it is.
            if (sr.ToString() == "Ok - Normal")
            {
                MessageBox.Show(_signedInEmployee.FullName + " Clocked in!");
                ResetState();
            }
            else
            {
                MessageBox.Show("There was an issue clocking you in.");
            }

        }

        private void xtraTabControl1_TabIndexChanged(object sender, EventArgs e)
        {
            // Clears the name label when this event fires while the login page is selected.
            if (xtraTabControl1.SelectedTabPage == xtraTabLogin)
            {
                lblUserFullName.Text = string.Empty;
            }
        }

        private void txtUsername_TextChanged(object sender, EventArgs e)
        {
            // Same rule as txtUsername_Leave, applied on every text change so the password box
            // unlocks as soon as a user ID is typed.
            lblEmployeeIdError.Visible = string.IsNullOrWhiteSpace(txtUsername.Text);
            txtPassword.Enabled = !lblEmployeeIdError.Visible;
        }

        #endregion
    }
}
