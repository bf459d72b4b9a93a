// Part of the IdeaBlade stand-in (see Persistence.cs): a query of one entity type, run both as
// SQL against the data source, every value a parameter, and against the cache.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Npgsql;

namespace IdeaBlade.Persistence.Rdb
{
    /// <summary>Clauses stack up and are all to hold; AddOperator combines the two clauses before
    /// it into one.</summary>
    public class RdbQuery
    {
        readonly List<Criterion> mCriteria = new List<Criterion>();

        /// <summary>
        /// The entity type is ignored in this stub, unlike IdeaBlade's RdbQuery, which keeps it as
        /// the query's entity type; here a query is tied to a type only through the cache table
        /// that PersistenceManager runs it against.
        /// </summary>
        public RdbQuery(Type pEntityType) { }

        /// <summary>EQ with a null value means IS NULL; Between takes an object[] of two bounds.</summary>
        public void AddClause(EntityColumn pColumn, EntityQueryOp pOp, object pValue)
        {
            string name = pColumn.ColumnName;
            string column = Sql.Quote(name);
            switch (pOp)
            {
                case EntityQueryOp.EQ:
                    if (pValue == null)
                        mCriteria.Add(new Criterion(c => column + " IS NULL", r => r[name] == DBNull.Value));
                    else
                        AddComparison(name, "=", pValue, i => i == 0);
                    break;
                case EntityQueryOp.StartsWith:
                    mCriteria.Add(new Criterion(c => "starts_with(" + column + ", " + Sql.Param(c, pValue) + ")",
                        r => r[name] is string && ((string)r[name]).StartsWith((string)pValue, StringComparison.Ordinal)));
                    break;
                case EntityQueryOp.Contains:
                    mCriteria.Add(new Criterion(c => "strpos(" + column + ", " + Sql.Param(c, pValue) + ") > 0",
                        r => r[name] is string && ((string)r[name]).IndexOf((string)pValue, StringComparison.Ordinal) >= 0));
                    break;
                case EntityQueryOp.GT:
                    AddComparison(name, ">", pValue, i => i > 0);
                    break;
                case EntityQueryOp.LT:
                    AddComparison(name, "<", pValue, i => i < 0);
                    break;
                case EntityQueryOp.GE:
                    AddComparison(name, ">=", pValue, i => i >= 0);
                    break;
                case EntityQueryOp.LE:
                    AddComparison(name, "<=", pValue, i => i <= 0);
                    break;
                case EntityQueryOp.Between:
                    object[] bounds = (object[])pValue;
                    AddComparison(name, ">=", bounds[0], i => i >= 0);
                    AddComparison(name, "<=", bounds[1], i => i <= 0);
                    AddOperator(EntityBooleanOp.And);
                    break;
            }
        }

        void AddComparison(string pName, string pSqlOp, object pValue, Func<int, bool> pHolds)
        {
            mCriteria.Add(new Criterion(c => Sql.Quote(pName) + " " + pSqlOp + " " + Sql.Param(c, pValue),
                r => r[pName] != DBNull.Value && pHolds(Compare(r[pName], pValue))));
        }

        static int Compare(object pCached, object pValue)
        {
            if (pCached is string)
                return string.CompareOrdinal((string)pCached, (string)pValue);
            return Comparer.Default.Compare(pCached, Convert.ChangeType(pValue, pCached.GetType()));
        }

        public void AddOperator(EntityBooleanOp pOp)
        {
            Criterion right = mCriteria[mCriteria.Count - 1];
            Criterion left = mCriteria[mCriteria.Count - 2];
            mCriteria.RemoveRange(mCriteria.Count - 2, 2);
            if (pOp == EntityBooleanOp.Or)
                mCriteria.Add(new Criterion(c => "(" + left.Sql(c) + " OR " + right.Sql(c) + ")", r => left.Match(r) || right.Match(r)));
            else
                mCriteria.Add(new Criterion(c => "(" + left.Sql(c) + " AND " + right.Sql(c) + ")", r => left.Match(r) && right.Match(r)));
        }

        internal bool Matches(DataRow pRow)
        {
            return mCriteria.All(c => c.Match(pRow));
        }

        internal string ToWhere(NpgsqlCommand pCommand)
        {
            return mCriteria.Count == 0 ? "" : " WHERE " + string.Join(" AND ", mCriteria.Select(c => c.Sql(pCommand)));
        }

        class Criterion
        {
            internal Criterion(Func<NpgsqlCommand, string> pSql, Func<DataRow, bool> pMatch)
            {
                Sql = pSql;
                Match = pMatch;
            }

            internal Func<NpgsqlCommand, string> Sql { get; private set; }
            internal Func<DataRow, bool> Match { get; private set; }
        }
    }
}
