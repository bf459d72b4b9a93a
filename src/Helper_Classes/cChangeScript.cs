/*
 * Applies pending database change scripts held as text in the ChangeScripts settings. Each script
 * goes to the server through RpcCall, and its setting is cleared once the result is accepted as
 * done. RunScripts checks the settings one by one in the order written, and it skips empty
 * settings, so a cleared script is not sent again on later runs. isValidResponse and
 * isValidResponse2 judge the server's result text. Settings are saved and a report logged only
 * when at least one script returned without throwing.
 */
namespace TimeCard.Helper_Classes
{
    using IdeaBlade.Persistence;
    using Models;
    using System;
    using System.Linq;

    public class cChangeScript
    {
        /// <summary>
        /// Accepts the exact text "Success", or a result containing either of two database error
        /// messages saying the column or object already exists, so a script whose change is already
        /// in place counts as applied; "There is already an object named 'X' in the database."
        /// gives true, while any other error text gives false.
        /// </summary>
        public static bool isValidResponse(string aResult)
        {
            if (aResult == "Success")
            {
                return true;
            }
            // A null result fails the equality test above and then throws here at Contains.
            if (aResult.Contains("Column names in each table must be unique."))
            {
                return true;
            }
            if (aResult.Contains("There is already an object named "))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs the same two already-exists checks without the "Success" case, so a plain
        /// "Success" result returns false here.
        /// </summary>
        public static bool isValidResponse2(string aResult)
        {
            if (aResult.Contains("Column names in each table must be unique."))
            {
                return true;
            }
            if (aResult.Contains("There is already an object named "))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the script once on the server. The string returned, and therefore what the validity
        /// checks judge, is the server's result. An exception from the server call propagates to the
        /// caller's catch.
        /// </summary>
        private static string RpcCall(PersistenceManager mPersMgr, string script)
        {
            return (string) mPersMgr.InvokeServerMethod(new ServerRpcPersistenceDelegate(DB_Upgrade.UpdateSchema), new object[] { script });
        }

        /// <summary>
        /// Each block below follows one pattern: skip an empty setting, send its text, clear it on
        /// an accepted result and append its name to report; a throw skips both the clear and the
        /// append, and the exception goes to the debug log.
        /// </summary>
        public static void RunScripts(PersistenceManager mPersMgr)
        {
            // With a debugger attached, Reset returns the settings to their defaults before any
            // check, so every script whose default text is non-empty is pending again and is sent
            // on each debug start.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Settings.ChangeScripts.Default.Reset();
            }

            // report starts as the header alone. Comparing the two afterwards shows whether any
            // script name was appended.
            string header = "The following change scripts were run on this database:";
            string report = header;
            // A setting is cleared only when isValidResponse accepts the result. A rejected result
            // leaves the setting pending for the next startup, but the name is still logged.
            if (Settings.ChangeScripts.Default.db2018_02_27_TaxCategory != "")
            {
                // The try covers the server call, the validity check and the report append
                // together.
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_02_27_TaxCategory);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_02_27_TaxCategory = "";
                    }
                    report = report + Environment.NewLine + "db2018_02_27_TaxCategory";
                }
                catch (Exception ex)
                {
                    // Reached when RpcCall throws; the setting keeps its text, so the script is
                    // tried again on the next run, and its name is left out of report.
                    cDebug.log_ExMessage(ex, "db2018_02_27_TaxCategory");
                }
            }
            // Blocks are independent: a throw or a rejected result in one block does not stop the
            // next block from sending its script.
            if (Settings.ChangeScripts.Default.db2018_02_27_TaxDepartment != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_02_27_TaxDepartment);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_02_27_TaxDepartment = "";
                    }
                    report = report + Environment.NewLine + "db2018_02_27_TaxDepartment";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_02_27_TaxDepartment");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_02_27_TaxGroupItems != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_02_27_TaxGroupItems);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_02_27_TaxGroupItems = "";
                    }
                    report = report + Environment.NewLine + "db2018_02_27_TaxGroupItems";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_02_27_TaxGroupItems");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_03_30_ReceiptHeader != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_03_30_ReceiptHeader);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_03_30_ReceiptHeader = "";
                    }
                    report = report + Environment.NewLine + "db2018_03_30_ReceiptHeader";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_03_30_ReceiptHeader");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_04_19_viewRcvd != "")
            {
                try
                {
                    // The drop script is sent first and its result is ignored, so only the second
                    // result decides whether the setting is cleared; if the drop throws, the
                    // create script is not sent in that pass and the setting stays pending.
                    RpcCall(mPersMgr, Settings.ChangeScripts.Default.viewRcvd_drop);
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_04_19_viewRcvd);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_04_19_viewRcvd = "";
                    }
                    report = report + Environment.NewLine + "db2018_04_19_viewRcvd";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_04_19_viewRcvd");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_05_14_CompanyInfo != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_05_14_CompanyInfo);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_05_14_CompanyInfo = "";
                    }
                    report = report + Environment.NewLine + "db2018_05_14_CompanyInfo";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_05_14_CompanyInfo");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_05_31_Inventory != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_05_31_Inventory);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_05_31_Inventory = "";
                    }
                    report = report + Environment.NewLine + "db2018_05_31_Inventory";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_05_31_Inventory");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_07_16_viewInventory_1 != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_07_16_viewInventory_1);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_07_16_viewInventory_1 = "";
                    }
                    report = report + Environment.NewLine + "db2018_07_16_viewInventory_1";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_07_16_viewInventory_1");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_08_22_InvWebField != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_08_22_InvWebField);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_08_22_InvWebField = "";
                    }
                    report = report + Environment.NewLine + "db2018_08_22_InvWebField";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_08_22_InvWebField");
                }
            }
            // The InvGroup setting is read again further down, so a result from this block that
            // leaves it pending makes the later block send the same text in this pass.
            if (Settings.ChangeScripts.Default.db2018_09_07_InvGroup != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_09_07_InvGroup);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_09_07_InvGroup = "";
                    }
                    report = report + Environment.NewLine + "db2018_09_07_InvGroup";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_09_07_InvGroup");
                }
            }
            if (Settings.ChangeScripts.Default.db2018_09_11_CustEditAudit != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_09_11_CustEditAudit);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_09_11_CustEditAudit = "";
                    }
                    report = report + Environment.NewLine + "db2018_09_11_CustEditAudit";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_09_11_CustEditAudit");
                }
            }
            // This viewRcvd script is a separate setting from the one above and is sent without a
            // preceding drop call.
            if (Settings.ChangeScripts.Default.db2018_12_10_viewRcvd != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_12_10_viewRcvd);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2018_12_10_viewRcvd = "";
                    }
                    report = report + Environment.NewLine + "db2018_12_10_viewRcvd";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_12_10_viewRcvd");
                }
            }
            // The setting name carries no date; its position here alone decides when it runs
            // relative to its neighbours.
            if (Settings.ChangeScripts.Default.ModifyDateSvr_All != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.ModifyDateSvr_All);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.ModifyDateSvr_All = "";
                    }
                    report = report + Environment.NewLine + "ModifyDateSvr_All";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "ModifyDateSvr_All");
                }
            }
            // This InvWebField script is a separate setting from the earlier one; when both are
            // pending, both run in one pass with the earlier block first.
            if (Settings.ChangeScripts.Default.db2019_01_03_InvWebField != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_01_03_InvWebField);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_01_03_InvWebField = "";
                    }
                    report = report + Environment.NewLine + "db2019_01_03_InvWebField";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_01_03_InvWebField");
                }
            }
            // Reached only when the first InvGroup block left the setting non-empty, because its
            // result was rejected or the call threw. The same text is sent again, and only an
            // already-exists message clears it here, not a plain "Success". The name can then
            // appear twice in report.
            if (Settings.ChangeScripts.Default.db2018_09_07_InvGroup != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2018_09_07_InvGroup);
                    if (isValidResponse2(result))
                    {
                        Settings.ChangeScripts.Default.db2018_09_07_InvGroup = "";
                    }
                    report = report + Environment.NewLine + "db2018_09_07_InvGroup";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2018_09_07_InvGroup");
                }
            }
            if (Settings.ChangeScripts.Default.db2019_01_10_InvStoreQuantity != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_01_10_InvStoreQuantity);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_01_10_InvStoreQuantity = "";
                    }
                    report = report + Environment.NewLine + "db2019_01_10_InvStoreQuantity";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_01_10_InvStoreQuantity");
                }
            }
            // Blocks run in the order written, not by the date in the name, so this 2017 script is
            // sent after the 2019 scripts above it in the same pass.
            if (Settings.ChangeScripts.Default.db2017_11_01_Customer != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2017_11_01_Customer);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2017_11_01_Customer = "";
                    }
                    report = report + Environment.NewLine + "db2017_11_01_Customer";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2017_11_01_Customer");
                }
            }
            // When both Customer scripts are pending, the 2017 one is sent immediately before this
            // one.
            if (Settings.ChangeScripts.Default.db2019_02_08_Customer != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_02_08_Customer);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_02_08_Customer = "";
                    }
                    report = report + Environment.NewLine + "db2019_02_08_Customer";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_02_08_Customer");
                }
            }
            if (Settings.ChangeScripts.Default.db2019_03_29_viewPO != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_03_29_viewPO);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_03_29_viewPO = "";
                    }
                    report = report + Environment.NewLine + "db2019_03_29_viewPO";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_03_29_viewPO");
                }
            }
            if (Settings.ChangeScripts.Default.db2019_04_09_ScorecardData != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_04_09_ScorecardData);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_04_09_ScorecardData = "";
                    }
                    report = report + Environment.NewLine + "db2019_04_09_ScorecardData";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_04_09_ScorecardData");
                }
            }
            // This Scorecard script is still sent when the one just above throws, because each
            // block has its own try.
            if (Settings.ChangeScripts.Default.db2019_04_10_ScorecardData != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_04_10_ScorecardData);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_04_10_ScorecardData = "";
                    }
                    report = report + Environment.NewLine + "db2019_04_10_ScorecardData";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_04_10_ScorecardData");
                }
            }
            // LocalDataCopy is judged by the same isValidResponse rule, so it is cleared only on
            // "Success" or one of the already-exists messages.
            if (Settings.ChangeScripts.Default.LocalDataCopy != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.LocalDataCopy);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.LocalDataCopy = "";
                    }
                    report = report + Environment.NewLine + "LocalDataCopy";
                }
                catch (Exception ex)
                {
                    // Unlike the other blocks, this failure is logged through cDebug.log_Exception
                    // instead of log_ExMessage.
                    cDebug.log_Exception(ex, "LocalDataCopy");
                }
            }
            // The three Inventory scripts here are cleared separately, so a rejected one is sent
            // alone on the next run while the accepted ones stay skipped.
            if (Settings.ChangeScripts.Default.db2019_06_13_Inventory != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_06_13_Inventory);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_06_13_Inventory = "";
                    }
                    report = report + Environment.NewLine + "db2019_06_13_Inventory";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_06_13_Inventory");
                }
            }
            if (Settings.ChangeScripts.Default.db2019_06_17_Inventory != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_06_17_Inventory);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_06_17_Inventory = "";
                    }
                    report = report + Environment.NewLine + "db2019_06_17_Inventory";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_06_17_Inventory");
                }
            }
            if (Settings.ChangeScripts.Default.db2019_07_15_Inventory != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_07_15_Inventory);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_07_15_Inventory = "";
                    }
                    report = report + Environment.NewLine + "db2019_07_15_Inventory";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_07_15_Inventory");
                }
            }
            if (Settings.ChangeScripts.Default.db2019_07_23_InvWebMapping != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_07_23_InvWebMapping);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_07_23_InvWebMapping = "";
                    }
                    report = report + Environment.NewLine + "db2019_07_23_InvWebMapping";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_07_23_InvWebMapping");
                }
            }
            // The second InvWebMapping script follows the first in the same pass and is still sent
            // if the first one throws.
            if (Settings.ChangeScripts.Default.db2019_07_23_InvWebMapping2 != "")
            {
                try
                {
                    string result = RpcCall(mPersMgr, Settings.ChangeScripts.Default.db2019_07_23_InvWebMapping2);
                    if (isValidResponse(result))
                    {
                        Settings.ChangeScripts.Default.db2019_07_23_InvWebMapping2 = "";
                    }
                    report = report + Environment.NewLine + "db2019_07_23_InvWebMapping2";
                }
                catch (Exception ex)
                {
                    cDebug.log_ExMessage(ex, "db2019_07_23_InvWebMapping2");
                }
            }
            // report differs from header only when some block appended a name, and every block
            // that clears a setting also appends one, so any cleared setting reaches the Save
            // below; when nothing ran or every call threw, nothing is saved or logged.
            if (report != header)
            {
                // Save persists the cleared settings, so accepted scripts are skipped on the next
                // startup.
                Settings.ChangeScripts.Default.Save();
                // The logged text is the header followed by one script name per line, for example
                // the header and then db2018_02_27_TaxCategory when only that script returned.
                cDebug.log_True(report);
            }
        }
    }
}
