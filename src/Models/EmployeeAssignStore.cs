/*
 * Declares an entity type with a single id column descriptor and no properties.
 */
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    public class EmployeeAssignStore : Entity
    {
        public static readonly EntityColumn EmployeeAssignStoreIdEntityColumn = new EntityColumn("EmployeeAssignStoreId", typeof(long), true);

        protected EmployeeAssignStore(DataRowBuilder pBuilder) : base(pBuilder) { }
    }
}
