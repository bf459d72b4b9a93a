/*
 * Maps an employee row to an entity: login name, display name, password encoding, company and
 * clock state. cEmployee.getUser_Single matches UserName, Password and CompanyCode together, so
 * these three columns form the login lookup.
 */
using System;
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    /// <summary>Password holds the encoding cEmployee.EncryptPassword gives, never the password itself.</summary>
    public class Employee : Entity
    {
        public static readonly EntityColumn EmployeeIdEntityColumn = new EntityColumn("EmployeeId", typeof(long), true);
        public static readonly EntityColumn UserNameEntityColumn = new EntityColumn("UserName", typeof(string));
        public static readonly EntityColumn FullNameEntityColumn = new EntityColumn("FullName", typeof(string));
        public static readonly EntityColumn PasswordEntityColumn = new EntityColumn("Password", typeof(string));
        /// <summary>
        /// getUser_Single compares this column with cConvert.ToInt64(pDomain). A domain text that
        /// does not parse, such as "abc", becomes 0 and so matches only rows whose company code is
        /// 0.
        /// </summary>
        public static readonly EntityColumn CompanyCodeEntityColumn = new EntityColumn("CompanyCode", typeof(long));
        public static readonly EntityColumn LastCheckOutEntityColumn = new EntityColumn("LastCheckOut", typeof(DateTime));
        /// <summary>
        /// A stored column of its own, not derived from TimeClock rows. Code that writes time
        /// clocks has to set it separately for the two to agree.
        /// </summary>
        public static readonly EntityColumn IsClockedInEntityColumn = new EntityColumn("IsClockedIn", typeof(bool));

        protected Employee(DataRowBuilder pBuilder) : base(pBuilder) { }

        public long EmployeeId
        {
            get { return GetColumnValue<long>(EmployeeIdEntityColumn); }
            set { SetColumnValue(EmployeeIdEntityColumn, value); }
        }

        public string UserName
        {
            get { return GetColumnValue<string>(UserNameEntityColumn); }
            set { SetColumnValue(UserNameEntityColumn, value); }
        }

        public string FullName
        {
            get { return GetColumnValue<string>(FullNameEntityColumn); }
            set { SetColumnValue(FullNameEntityColumn, value); }
        }

        public string Password
        {
            get { return GetColumnValue<string>(PasswordEntityColumn); }
            set { SetColumnValue(PasswordEntityColumn, value); }
        }

        public long? CompanyCode
        {
            get { return GetColumnValue<long?>(CompanyCodeEntityColumn); }
            set { SetColumnValue(CompanyCodeEntityColumn, value); }
        }

        public DateTime? LastCheckOut
        {
            get { return GetColumnValue<DateTime?>(LastCheckOutEntityColumn); }
            set { SetColumnValue(LastCheckOutEntityColumn, value); }
        }

        public bool IsClockedIn
        {
            get { return GetColumnValue<bool>(IsClockedInEntityColumn); }
            set { SetColumnValue(IsClockedInEntityColumn, value); }
        }
    }
}
