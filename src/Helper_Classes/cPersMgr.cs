/*
 * Saves the given entities through the caller's persistence manager and returns that manager's
 * SaveResult unchanged.
 */
namespace TimeCard.Helper_Classes
{
    using System.Collections.Generic;
    using IdeaBlade.Persistence;

    public class cPersMgr
    {
        public static SaveResult SaveChanges_base(PersistenceManager mPersMgr, IEnumerable<Entity> pEntities)
        {
            return mPersMgr.SaveChanges(pEntities);
        }
    }
}
