/*
 * Declares an entity type with only its id column descriptor and no properties.
 */
using System.Data;
using IdeaBlade.Persistence;

namespace Models
{
    public class SecurityRights : Entity
    {
        public static readonly EntityColumn SecurityRightsIdEntityColumn = new EntityColumn("SecurityRightsId", typeof(long), true);

        protected SecurityRights(DataRowBuilder pBuilder) : base(pBuilder) { }
    }
}
