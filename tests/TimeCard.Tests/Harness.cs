/*
 * Builds the real form in a state for tests and runs them against a database that each test
 * empties first. TestDb writes rows straight through SQL, every value a numbered parameter, and
 * gives back the new row ids. Harness hides the form's Load handler before showing it, puts a
 * serialized DataSet into its cache field and marks it connected, and only then calls its two
 * setup methods. After that, private fields and handlers are reached by reflection. All tests run
 * one at a time, since they share this database and the static CompanySettings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using AppHelper;
using Npgsql;
using TimeCard.Helper_Classes;
using TimeCard.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimeCard.Tests
{
    /// <summary>The program's database, made from the schema and emptied for each test.</summary>
    static class TestDb
    {
        public static void Reset()
        {
            // RESTART IDENTITY also resets the sequences owned by these tables' columns, so ids
            // begin again at 1 in every test.
            Scalar("TRUNCATE \"CompanyInfo\", \"CompanyAddress\", \"Addresses\", \"Customer\", \"Vendor\", \"InvGroup\", \"Employee\", \"TimeClock\" RESTART IDENTITY");
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ChangeSettings.ViewKey()))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                connection.Open();
                // For INSERT … RETURNING this is the new row's id, which is why AddEmployee and
                // AddAddress cast the result to long.
                return command.ExecuteScalar();
            }
        }

        public static long AddEmployee(string userName, string fullName, string password, long companyCode = 1)
        {
            // The password is stored as cEmployee.EncryptPassword gives it; callers, like SignIn,
            // deal only in the plain text.
            return (long)Scalar("INSERT INTO \"Employee\" (\"UserName\", \"FullName\", \"Password\", \"CompanyCode\") VALUES (@p0, @p1, @p2, @p3) RETURNING \"EmployeeId\"",
                userName, fullName, cEmployee.EncryptPassword(password), companyCode);
        }

        public static long AddAddress(string address1, string zip, string country, long? companyCode)
        {
            // City and State are fixed; a null companyCode leaves the address without a company.
            return (long)Scalar("INSERT INTO \"Addresses\" (\"Address1\", \"City\", \"State\", \"Zip\", \"Country\", \"CompanyCode\") VALUES (@p0, 'Austin', 'TX', @p1, @p2, @p3) RETURNING \"AddressId\"",
                address1, zip, country, companyCode);
        }
    }

    /// <summary>The real formTimeCard, shown, as a successful validation leaves it: company 1 and
    /// store 7 in the company settings, the validation cache's entities, and the persistence
    /// manager made by the form's own InitializePersistanceManager. Its Load, which runs the
    /// licence check, is not run.</summary>
    sealed class Harness : IDisposable
    {
        public readonly formTimeCard Form = new formTimeCard();

        public Harness(byte[] cache = null)
        {
            // These settings are static and outlive the harness, so each harness sets them again.
            CompanySettings.Default.CompanyCode = 1;
            CompanySettings.Default.CurrentStoreNum = "7";
            // The delegate is bound to this form and to the non-public Form1_Load, so it equals
            // the attached handler and -= removes it. This must come before Show, which raises
            // Load on the first showing.
            Form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "Form1_Load");
            Form.Show();
            if (cache == null)
            {
                DataSet set = new DataSet();
                // With no cache given, the cache holds one unchanged CompanyAddress row whose
                // company and store match the settings above.
                Row(set, "CompanyAddress", new { LocationId = "WS1", CompanyCode = 1L, StoreNum = "7" });
                cache = Serialize(set);
            }
            // The cache and the connected flag are set first, as a validation leaves them, before
            // the two setup methods run.
            Set("aMemArray", cache);
            Set("isConnected", true);
            Call("ConnectToDataServer");
            Call("InitializePersistanceManager");
        }

        public object Call(string method, params object[] args)
        {
            try
            {
                return typeof(formTimeCard).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args);
            }
            catch (TargetInvocationException ex)
            {
                // The inner exception is thrown so tests see the form's own exception type rather
                // than TargetInvocationException.
                throw ex.InnerException;
            }
        }

        public void Click(string handler)
        {
            // Handlers take (sender, EventArgs); the sender is null here.
            Call(handler, null, EventArgs.Empty);
        }

        public T Get<T>(string field)
        {
            return (T)Field(field).GetValue(Form);
        }

        public void Set(string field, object value)
        {
            Field(field).SetValue(Form, value);
        }

        static FieldInfo Field(string name)
        {
            // Static and Public are included so that static fields and public controls can be
            // reached too; a name that is not found gives null, and Get and Set then fail.
            return typeof(formTimeCard).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        }

        public void SignIn(string userName, string password)
        {
            Get<TextBox>("txtUsername").Text = userName;
            Get<TextBox>("txtPassword").Text = password;
            Click("btnSignIn_Click");
        }

        public void AssertReset()
        {
            // Reset means that the login tab is selected, both text boxes are empty and none of
            // the three buttons is enabled.
            Assert.Same(Get<TabPage>("xtraTabLogin"), Get<TabControl>("xtraTabControl1").SelectedTab);
            Assert.Equal("", Get<TextBox>("txtUsername").Text);
            Assert.Equal("", Get<TextBox>("txtPassword").Text);
            Assert.False(Get<Button>("btnClockIn").Enabled || Get<Button>("btnClockOut").Enabled || Get<Button>("btnSignOut").Enabled);
        }

        public void Dispose()
        {
            Form.Dispose();
        }

        /// <summary>A row of the validation cache for the entity type Models.{type}, unchanged.</summary>
        public static DataRow Row(DataSet set, string type, object values)
        {
            // The table name Models.{type} is the entity's full type name, as RestoreEntitySet
            // needs it. A property seen for the first time adds a column; earlier rows hold null
            // in it.
            DataTable table = set.Tables["Models." + type] ?? set.Tables.Add("Models." + type);
            PropertyInfo[] properties = values.GetType().GetProperties();
            foreach (PropertyInfo property in properties.Where(p => !table.Columns.Contains(p.Name)))
                table.Columns.Add(property.Name, property.PropertyType);
            DataRow row = table.NewRow();
            foreach (PropertyInfo property in properties)
                row[property.Name] = property.GetValue(values) ?? DBNull.Value;
            table.Rows.Add(row);
            // AcceptChanges leaves the row Unchanged, and the restore keeps that row state.
            row.AcceptChanges();
            return row;
        }

        public static byte[] Serialize(DataSet set)
        {
            MemoryStream stream = new MemoryStream();
            // BinaryFormatter is the format RestoreEntitySet reads back.
            new BinaryFormatter().Serialize(stream, set);
            return stream.ToArray();
        }

        /// <summary>Runs the action and closes each message box it shows, giving their texts.</summary>
        public static List<string> AnswerMessageBoxes(Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks through the UI thread's message loop. A modal dialog
            // runs its own loop, so the ticks still come while action waits inside it, about every
            // 100 ms.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // If the modal form has a non-public msgbox_text field, its value is taken as
                    // the text; otherwise the form's caption is.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    texts.Add(text == null ? box.Text : (string)text.GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is disposed even when action throws, so it cannot close forms in later
                // tests.
                timer.Dispose();
            }
            // Texts are in the order the boxes were closed.
            return texts;
        }
    }
}
