/*
 * Reads the CompanyInfo rows of the configured company with one query on cCompany.CompanyCode,
 * through the caller's persistence manager and with the caller's query strategy.
 */
namespace TimeCard.Helper_Classes
{
    using IdeaBlade.Persistence;
    using IdeaBlade.Persistence.Rdb;
    using Models;

    public class cCompanyInfo
    {
        /// <summary>
        /// The CompanyInfo rows of the current company.
        /// </summary>
        public static EntityList<CompanyInfo> getCurrent(QueryStrategy pStrategy, PersistenceManager mPersMgr)
        {
            RdbQuery query = new RdbQuery(typeof(CompanyInfo));
            query.AddClause(CompanyInfo.CompanyCodeEntityColumn, EntityQueryOp.EQ, cCompany.CompanyCode);
            return mPersMgr.GetEntities<CompanyInfo>(query, pStrategy);
        }
    }
}
