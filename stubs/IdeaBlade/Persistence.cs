// Stand-in for the IdeaBlade DevForce persistence framework, which no registry serves: a small
// working replacement, with only the members TimeCard calls, over PostgreSQL through Npgsql.
// Entities are System.Data DataRows held in the manager's cache, one DataTable an entity type, whose
// columns are the entity class's static EntityColumn fields; the table of an entity type Xxx in the
// database is "Xxx". The remote object server is not rebuilt: every manager works against the data
// source of IdeaBladeConfig.Instance.RdbKeys[0] directly, and server methods run in this process.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using IdeaBlade.Persistence.Rdb;
using IdeaBlade.Util;
using Npgsql;

namespace IdeaBlade.Persistence
{
    /// <summary>Normal and DataSourceThenCache read the data source when connected, merge what it
    /// gives into the cache and answer from the cache; CacheOnly answers from the cache alone.</summary>
    public enum QueryStrategy { Normal, CacheOnly, DataSourceThenCache }

    public enum RestoreStrategy { Normal }

    /// <summary>OverwriteChanges: an imported entity replaces the cached one with the same key.</summary>
    public enum MergeStrategy { OverwriteChanges }

    [Flags]
    public enum PersistenceServiceOption { StrictDataSource = 1, DataSourceOnly = 2 }

    public enum EntityQueryOp { EQ, StartsWith, Contains, GT, LT, GE, LE, Between }

    public enum EntityBooleanOp { And, Or }

    public delegate object ServerRpcPersistenceDelegate(PersistenceManager pPersMgr, object[] pArgs);

    public class PersistenceServerException : Exception
    {
        public PersistenceServerException(string pMessage, Exception pInner) : base(pMessage, pInner) { }
    }

    public static class PersistenceService
    {
        public static string RemoteBaseURL
        {
            get { return IdeaBladeConfig.Instance.Remoting.RemoteBaseUrl; }
        }
    }

    public class SaveResult
    {
        readonly string mOperation;

        internal SaveResult(string pOperation)
        {
            mOperation = pOperation;
        }

        public override string ToString()
        {
            return "Ok - " + mOperation;
        }
    }

    public class EntityColumn
    {
        public EntityColumn(string pColumnName, Type pDataType, bool pIsPrimaryKey = false)
        {
            ColumnName = pColumnName;
            DataType = pDataType;
            IsPrimaryKey = pIsPrimaryKey;
        }

        public string ColumnName { get; private set; }
        public Type DataType { get; private set; }
        public bool IsPrimaryKey { get; private set; }
    }

    public class EntityList<T> : List<T>
    {
        public void ReplaceRange(IEnumerable<T> pItems)
        {
            Clear();
            AddRange(pItems);
        }
    }

    public abstract class Entity : DataRow
    {
        protected Entity(DataRowBuilder pBuilder) : base(pBuilder) { }

        /// <summary>True for the placeholder a query gives when nothing matches.</summary>
        public bool IsNullEntity { get; internal set; }

        public PersistenceManager PersistenceManager
        {
            get { return ((EntityTable)Table).Manager; }
        }

        protected T GetColumnValue<T>(EntityColumn pColumn)
        {
            object value = this[pColumn.ColumnName];
            return value == DBNull.Value ? default(T) : (T)value;
        }

        protected void SetColumnValue(EntityColumn pColumn, object pValue)
        {
            this[pColumn.ColumnName] = pValue ?? DBNull.Value;
        }
    }

    internal class EntityTable : DataTable
    {
        readonly Type mEntityType;

        internal EntityTable(PersistenceManager pManager, Type pEntityType) : base(pEntityType.FullName)
        {
            Manager = pManager;
            mEntityType = pEntityType;
            List<DataColumn> keys = new List<DataColumn>();
            foreach (FieldInfo field in pEntityType.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
            {
                EntityColumn column = field.GetValue(null) as EntityColumn;
                if (column == null)
                    continue;
                DataColumn dataColumn = Columns.Add(column.ColumnName, column.DataType);
                if (column.IsPrimaryKey)
                    keys.Add(dataColumn);
            }
            PrimaryKey = keys.ToArray();
        }

        internal PersistenceManager Manager { get; private set; }

        internal string SqlName
        {
            get { return Sql.Quote(mEntityType.Name); }
        }

        protected override Type GetRowType()
        {
            return mEntityType;
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder pBuilder)
        {
            return (DataRow)Activator.CreateInstance(mEntityType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { pBuilder }, null);
        }
    }

    internal static class Sql
    {
        internal static string Quote(string pName)
        {
            return "\"" + pName + "\"";
        }

        internal static string Param(NpgsqlCommand pCommand, object pValue)
        {
            string name = "@p" + pCommand.Parameters.Count;
            pCommand.Parameters.AddWithValue(name, pValue ?? DBNull.Value);
            return name;
        }
    }

    public class PersistenceManager
    {
        readonly Dictionary<Type, EntityTable> mTables = new Dictionary<Type, EntityTable>();
        long mTempId;

        public PersistenceManager(bool pShouldConnect) : this(pShouldConnect, "", PersistenceServiceOption.StrictDataSource) { }

        /// <summary>The data source extension and options are accepted as given: every manager uses
        /// the one data source of RdbKeys[0].</summary>
        public PersistenceManager(bool pShouldConnect, string pDataSourceExtension, PersistenceServiceOption pOption)
        {
            if (pShouldConnect)
                Connect();
        }

        public bool IsConnected { get; private set; }

        public void Connect()
        {
            try
            {
                using (Open()) { }
            }
            catch (Exception ex)
            {
                throw new PersistenceServerException("Unable to connect to the data source: " + ex.Message, ex);
            }
            IsConnected = true;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        NpgsqlConnection Open()
        {
            NpgsqlConnection connection = new NpgsqlConnection(IdeaBladeConfig.Instance.RdbKeys[0].Connection);
            connection.Open();
            return connection;
        }

        EntityTable GetTable(Type pEntityType)
        {
            EntityTable table;
            if (!mTables.TryGetValue(pEntityType, out table))
            {
                table = new EntityTable(this, pEntityType);
                mTables.Add(pEntityType, table);
            }
            return table;
        }

        /// <summary>A new entity, not yet in the cache; a long key gets a temporary negative id
        /// until ForceIdFixup.</summary>
        public T CreateEntity<T>() where T : Entity
        {
            EntityTable table = GetTable(typeof(T));
            T entity = (T)table.NewRow();
            foreach (DataColumn key in table.PrimaryKey.Where(k => k.DataType == typeof(long)))
                entity[key] = --mTempId;
            return entity;
        }

        public void AddEntity(Entity pEntity)
        {
            pEntity.Table.Rows.Add(pEntity);
        }

        public EntityList<T> GetEntities<T>() where T : Entity
        {
            return GetEntities<T>(new RdbQuery(typeof(T)), QueryStrategy.Normal);
        }

        public EntityList<T> GetEntities<T>(QueryStrategy pStrategy) where T : Entity
        {
            return GetEntities<T>(new RdbQuery(typeof(T)), pStrategy);
        }

        public EntityList<T> GetEntities<T>(RdbQuery pQuery) where T : Entity
        {
            return GetEntities<T>(pQuery, QueryStrategy.Normal);
        }

        public EntityList<T> GetEntities<T>(RdbQuery pQuery, QueryStrategy pStrategy) where T : Entity
        {
            EntityTable table = GetTable(typeof(T));
            if (pStrategy != QueryStrategy.CacheOnly && IsConnected)
                Fetch(table, pQuery);
            EntityList<T> list = new EntityList<T>();
            foreach (T entity in table.Rows)
            {
                if (entity.RowState != DataRowState.Deleted && pQuery.Matches(entity))
                    list.Add(entity);
            }
            return list;
        }

        public T GetEntity<T>(RdbQuery pQuery, QueryStrategy pStrategy) where T : Entity
        {
            EntityList<T> list = GetEntities<T>(pQuery, pStrategy);
            if (list.Count > 0)
                return list[0];
            T nullEntity = (T)GetTable(typeof(T)).NewRow();
            nullEntity.IsNullEntity = true;
            return nullEntity;
        }

        /// <summary>Merges the rows the query finds in the data source into the cache; cached rows
        /// with changes of their own are kept as they are.</summary>
        void Fetch(EntityTable pTable, RdbQuery pQuery)
        {
            using (NpgsqlConnection connection = Open())
            using (NpgsqlCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM " + pTable.SqlName + pQuery.ToWhere(command);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DataRow row = pTable.Rows.Find(pTable.PrimaryKey.Select(k => reader[k.ColumnName]).ToArray());
                        if (row != null && row.RowState != DataRowState.Unchanged)
                            continue;
                        bool isNew = row == null;
                        if (isNew)
                            row = pTable.NewRow();
                        foreach (DataColumn column in pTable.Columns)
                            row[column] = reader[column.ColumnName];
                        if (isNew)
                            pTable.Rows.Add(row);
                        row.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>Inserts, updates and deletes the entities by their row state, in one
        /// transaction; a failure throws and leaves the entities as they were.</summary>
        public SaveResult SaveChanges(IEnumerable<Entity> pEntities)
        {
            List<Entity> changed = pEntities.Where(e => e.RowState == DataRowState.Added || e.RowState == DataRowState.Modified || e.RowState == DataRowState.Deleted).ToList();
            if (changed.Count == 0)
                return new SaveResult("NoOperation");
            ForceIdFixup();
            using (NpgsqlConnection connection = Open())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                foreach (Entity entity in changed)
                {
                    using (NpgsqlCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = SaveCommand(entity, command);
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
            foreach (Entity entity in changed)
                entity.AcceptChanges();
            return new SaveResult("Normal");
        }

        static string SaveCommand(Entity pEntity, NpgsqlCommand pCommand)
        {
            EntityTable table = (EntityTable)pEntity.Table;
            IEnumerable<DataColumn> columns = table.Columns.Cast<DataColumn>();
            if (pEntity.RowState == DataRowState.Added)
                return "INSERT INTO " + table.SqlName + " (" + string.Join(", ", columns.Select(c => Sql.Quote(c.ColumnName)))
                    + ") VALUES (" + string.Join(", ", columns.Select(c => Sql.Param(pCommand, pEntity[c]))) + ")";
            string where = " WHERE " + string.Join(" AND ", table.PrimaryKey.Select(k => Sql.Quote(k.ColumnName) + " = " + Sql.Param(pCommand, pEntity[k, DataRowVersion.Original])));
            if (pEntity.RowState == DataRowState.Modified)
                return "UPDATE " + table.SqlName + " SET " + string.Join(", ", columns.Select(c => Sql.Quote(c.ColumnName) + " = " + Sql.Param(pCommand, pEntity[c]))) + where;
            return "DELETE FROM " + table.SqlName + where;
        }

        /// <summary>Gives the new entities in the cache their permanent ids from the data source's
        /// sequences in place of their temporary negative ids.</summary>
        public void ForceIdFixup()
        {
            foreach (EntityTable table in mTables.Values)
            {
                foreach (DataColumn key in table.PrimaryKey.Where(k => k.DataType == typeof(long)))
                {
                    foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added && (long)r[key] < 0).ToList())
                    {
                        using (NpgsqlConnection connection = Open())
                        using (NpgsqlCommand command = connection.CreateCommand())
                        {
                            command.CommandText = "SELECT nextval(pg_get_serial_sequence(" + Sql.Param(command, table.SqlName) + ", " + Sql.Param(command, key.ColumnName) + "))";
                            row[key] = command.ExecuteScalar();
                        }
                    }
                }
            }
        }

        public void ImportEntities(IEnumerable<Entity> pEntities, MergeStrategy pStrategy)
        {
            foreach (Entity entity in pEntities)
            {
                EntityTable table = GetTable(entity.GetType());
                DataRow cached = table.Rows.Find(table.PrimaryKey.Select(k => entity[k.ColumnName]).ToArray());
                if (cached != null)
                    table.Rows.Remove(cached);
                table.ImportRow(entity);
            }
        }

        /// <summary>Loads a saved entity set into the cache: a DataSet in binary serialization, one
        /// table an entity type, named by the type's full name, with columns named as the entity's
        /// columns. The entities keep their row states. The flag is accepted and not used here.</summary>
        public void RestoreEntitySet(Stream pStream, RestoreStrategy pStrategy, bool pFlag)
        {
            DataSet saved = (DataSet)new BinaryFormatter().Deserialize(pStream);
            foreach (DataTable savedTable in saved.Tables)
            {
                EntityTable table = GetTable(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(savedTable.TableName)).First(t => t != null));
                foreach (DataRow savedRow in savedTable.Rows)
                    table.ImportRow(savedRow);
            }
        }

        /// <summary>Runs a server method; here in this process, against the same data source.</summary>
        public object InvokeServerMethod(ServerRpcPersistenceDelegate pMethod, params object[] pArgs)
        {
            if (!IsConnected)
                throw new PersistenceServerException("The persistence manager is not connected.", null);
            return pMethod(this, pArgs);
        }
    }
}
