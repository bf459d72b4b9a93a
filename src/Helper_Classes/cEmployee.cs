namespace TimeCard.Helper_Classes
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using AppHelper;
    using IdeaBlade.Persistence;
    using IdeaBlade.Persistence.Rdb;
    using Models;

    public class cEmployee
    {
        /// <summary>
        /// The employee of the company pDomain (the company code as text) with that user name and
        /// stored password. Returns null when none matches, as cAddress.FindAddress does.
        /// </summary>
        public static Employee getUser_Single(PersistenceManager mPersMgr, string pUserName, string pEncryptedPassword, string pDomain)
        {
            RdbQuery query = new RdbQuery(typeof(Employee));
            query.AddClause(Employee.UserNameEntityColumn, EntityQueryOp.EQ, pUserName);
            query.AddClause(Employee.PasswordEntityColumn, EntityQueryOp.EQ, pEncryptedPassword);
            query.AddClause(Employee.CompanyCodeEntityColumn, EntityQueryOp.EQ, cConvert.ToInt64(pDomain));
            Employee entity = mPersMgr.GetEntity<Employee>(query, cCompany.DefaultStrategy);
            if (!isNullEntity(entity))
            {
                return entity;
            }
            return null;
        }

        /// <summary>
        /// The one-way encoding passwords are stored in: the base64 SHA-256 hash of their UTF-8 bytes.
        /// </summary>
        public static string EncryptPassword(string pPassword)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(pPassword)));
            }
        }

        public static bool isNullEntity(Employee pItem)
        {
            return pItem == null || pItem.IsNullEntity;
        }
    }
}
