namespace TimeCard.Helper_Classes
{
    using System;
    using System.Linq;
    using IdeaBlade.Persistence;
    using IdeaBlade.Persistence.Rdb;
    using Models;

    public class cTimeClock
    {
        /// <summary>
        /// The newest TimeClock of the employee whose CheckIn lies between pFrom and pTo, or null.
        /// </summary>
        public static TimeClock get_LastTimeClock(PersistenceManager mPersMgr, long pEmployeeId, DateTime pFrom, DateTime pTo, string pUserName)
        {
            RdbQuery query = new RdbQuery(typeof(TimeClock));
            query.AddClause(TimeClock.EmployeeIdEntityColumn, EntityQueryOp.EQ, pEmployeeId);
            query.AddClause(TimeClock.CheckInEntityColumn, EntityQueryOp.Between, new object[] { pFrom, pTo });
            return mPersMgr.GetEntities<TimeClock>(query, cCompany.DefaultStrategy).OrderByDescending(t => t.CheckIn).FirstOrDefault();
        }
    }
}
