/*
 * Tests signing in, clocking in and out, and signing out by calling the form's own handlers
 * through Harness. Each test starts with an empty database holding the employee "jdoe" and a new
 * harness, which Dispose closes after the test. The checks read the form's controls and the saved
 * TimeClock rows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IdeaBlade.Persistence;
using Models;
using Xunit;

namespace TimeCard.Tests
{
    /// <summary>Signing in, clocking in and out, and signing out, through the form's own handlers.</summary>
    public class TimeCardJobTests : IDisposable
    {
        /// <summary>
        /// The id TestDb gives the employee, used to check which employee the saved TimeClock row
        /// belongs to.
        /// </summary>
        readonly long employeeId;
        readonly Harness h;

        public TimeCardJobTests()
        {
            TestDb.Reset();
            employeeId = TestDb.AddEmployee("jdoe", "John Doe", "secret");
            h = new Harness();
        }

        public void Dispose()
        {
            h.Dispose();
        }

        /// <summary>
        /// Signs in and clicks clock in. Exactly one message box must appear, naming the employee.
        /// </summary>
        void ClockIn()
        {
            h.SignIn("jdoe", "secret");
            Assert.Equal(new[] { "John Doe Clocked in!" }, Harness.AnswerMessageBoxes(() => h.Click("btnClockIn_Click")));
        }

        [Fact]
        public void SignIn_ShowsTimeCardOfEmployee()
        {
            h.SignIn("jdoe", "secret");

            Assert.Same(h.Get<TabPage>("tabTimeCard"), h.Get<TabControl>("xtraTabControl1").SelectedTab);
            Assert.Equal("John Doe", h.Get<Label>("lblUserFullName").Text);
            Assert.Equal("Store Number: 7", h.Get<Label>("lblstore").Text);
            Assert.True(h.Get<Button>("btnClockIn").Enabled);
            Assert.False(h.Get<Button>("btnClockOut").Enabled);
            Assert.True(h.Get<Button>("btnSignOut").Enabled);
        }

        [Fact]
        public void SignIn_WrongPassword_StaysOnLoginAndClearsPassword()
        {
            h.SignIn("jdoe", "wrong");

            Assert.Same(h.Get<TabPage>("xtraTabLogin"), h.Get<TabControl>("xtraTabControl1").SelectedTab);
            // A wrong password clears the password box and leaves no name shown.
            Assert.Equal("", h.Get<TextBox>("txtPassword").Text);
            Assert.Equal("", h.Get<Label>("lblUserFullName").Text);
        }

        [Fact]
        public void SignIn_EmptyFields_ShowRequiredLabels()
        {
            // A username of only a space counts as empty, and leaving that field disables the
            // password box.
            h.Get<TextBox>("txtUsername").Text = " ";
            h.Click("txtUsername_Leave");
            h.Click("txtPassword_Leave");

            Assert.True(h.Get<Label>("lblEmployeeIdError").Visible);
            Assert.False(h.Get<TextBox>("txtPassword").Enabled);
            Assert.True(h.Get<Label>("lblPasswordError").Visible);
        }

        [Fact]
        public void Authenticate_RefusesOtherCompanyAndEmptyPassword()
        {
            // An employee of company 2 is refused even with the right password.
            TestDb.AddEmployee("other", "Other Company", "secret", 2);
            TestDb.AddEmployee("blank", "Blank Password", "");

            h.SignIn("other", "secret");
            Assert.Equal("", h.Get<Label>("lblUserFullName").Text);

            // An empty password is refused even when the stored password is also empty.
            h.SignIn("blank", "");
            Assert.True(h.Get<Label>("lblPasswordError").Visible);
            Assert.Same(h.Get<TabPage>("xtraTabLogin"), h.Get<TabControl>("xtraTabControl1").SelectedTab);
        }

        [Fact]
        public void ClockIn_SavesTimeClockAndResets()
        {
            // The lower bound is set one second back so a CheckIn that falls at the start of this
            // second still counts.
            DateTime before = DateTime.Now.AddSeconds(-1);
            ClockIn();

            TimeClock saved = new PersistenceManager(true).GetEntities<TimeClock>().Single();
            Assert.Equal(employeeId, saved.EmployeeId);
            Assert.Equal("WS1", saved.LocationId);
            Assert.Equal(1L, saved.CompanyCode);
            Assert.InRange(saved.CheckIn.Value, before, DateTime.Now);
            Assert.Null(saved.CheckOut);
            h.AssertReset();
        }

        [Fact]
        public void ClockOut_SavesCheckOutOfOpenTimeClock()
        {
            ClockIn();
            // Signing in again while a TimeClock row is still open turns on clock out and turns
            // off clock in.
            h.SignIn("jdoe", "secret");
            Assert.True(h.Get<Button>("btnClockOut").Enabled);
            Assert.False(h.Get<Button>("btnClockIn").Enabled);

            h.Click("btnClockOut_Click_1");

            Assert.NotNull(new PersistenceManager(true).GetEntities<TimeClock>().Single().CheckOut);
            h.AssertReset();
        }

        [Fact]
        public void SignOut_ResetsToLogin()
        {
            h.SignIn("jdoe", "secret");
            h.Click("btnSignOut_Click");

            h.AssertReset();
            // After sign out, the employee's name is cleared as well.
            Assert.Equal("", h.Get<Label>("lblUserFullName").Text);
        }
    }
}
