/*
 * Records one check-in and check-out of an employee as an entity, together with its location and
 * company. Create starts a row for a company in the manager's cache, and callers then fill it and
 * save it, for example through cPersMgr.SaveChanges_base. The Employee property turns EmployeeId
 * into an Employee by query. cTimeClock.get_LastTimeClock reads these rows back by EmployeeId and
 * CheckIn range.
 */
using System;
using System.Data;
using IdeaBlade.Persistence;
using IdeaBlade.Persistence.Rdb;

namespace Models
{
    public class TimeClock : Entity
    {
        public static readonly EntityColumn TimeClockIdEntityColumn = new EntityColumn("TimeClockId", typeof(long), true);
        public static readonly EntityColumn EmployeeIdEntityColumn = new EntityColumn("EmployeeId", typeof(long));
        public static readonly EntityColumn CheckInEntityColumn = new EntityColumn("CheckIn", typeof(DateTime));
        public static readonly EntityColumn CheckOutEntityColumn = new EntityColumn("CheckOut", typeof(DateTime));
        public static readonly EntityColumn LocationIdEntityColumn = new EntityColumn("LocationId", typeof(string));
        public static readonly EntityColumn CompanyCodeEntityColumn = new EntityColumn("CompanyCode", typeof(long));

        protected TimeClock(DataRowBuilder pBuilder) : base(pBuilder) { }

        public long EmployeeId
        {
            get { return GetColumnValue<long>(EmployeeIdEntityColumn); }
            set { SetColumnValue(EmployeeIdEntityColumn, value); }
        }

        /// <summary>
        /// get_LastTimeClock filters and orders by this column, so a row with no CheckIn cannot
        /// fall inside its Between range.
        /// </summary>
        public DateTime? CheckIn
        {
            get { return GetColumnValue<DateTime?>(CheckInEntityColumn); }
            set { SetColumnValue(CheckInEntityColumn, value); }
        }

        /// <summary>
        /// Nullable, so a row can hold a CheckIn with no CheckOut.
        /// </summary>
        public DateTime? CheckOut
        {
            get { return GetColumnValue<DateTime?>(CheckOutEntityColumn); }
            set { SetColumnValue(CheckOutEntityColumn, value); }
        }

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

        public Employee Employee
        {
            get
            {
                // Queries on every read through the row's own manager. Test the result with
                // cEmployee.isNullEntity, as getUser_Single does after GetEntity.
                RdbQuery query = new RdbQuery(typeof(Employee));
                query.AddClause(Employee.EmployeeIdEntityColumn, EntityQueryOp.EQ, EmployeeId);
                return PersistenceManager.GetEntity<Employee>(query, QueryStrategy.Normal);
            }
            // Only the id is copied and the given object is not kept, so the next read queries
            // again. A null value throws here.
            set { EmployeeId = value.EmployeeId; }
        }

        /// <summary>A new time clock of the company, added to the manager's cache.</summary>
        public static TimeClock Create(PersistenceManager pPersMgr, long pCompanyCode)
        {
            TimeClock timeClock = pPersMgr.CreateEntity<TimeClock>();
            // CompanyCode is set before AddEntity, so the row enters the cache already tied to its
            // company. EmployeeId, CheckIn and the other columns are left for the caller.
            timeClock.CompanyCode = pCompanyCode;
            pPersMgr.AddEntity(timeClock);
            return timeClock;
        }
    }
}
