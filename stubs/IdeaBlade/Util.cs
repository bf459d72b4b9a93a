// Part of the IdeaBlade stand-in (see Persistence.cs): its configuration and crypto helpers.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace IdeaBlade.Util
{
    /// <summary>The configuration in force; RdbKeys[0] starts from the connection string named
    /// "default" in the program's config file.</summary>
    public class IdeaBladeConfig
    {
        static IdeaBladeConfig sInstance;

        IdeaBladeConfig()
        {
            Remoting = new XmlRemoting();
            RdbKeys = new List<XmlRdbKey>();
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings["default"];
            if (connection != null)
                RdbKeys.Add(new XmlRdbKey { Connection = connection.ConnectionString });
        }

        public static IdeaBladeConfig Instance
        {
            get { return sInstance ?? (sInstance = new IdeaBladeConfig()); }
        }

        public XmlRemoting Remoting { get; private set; }
        public List<XmlRdbKey> RdbKeys { get; private set; }

        public class XmlRemoting
        {
            public string RemoteBaseUrl { get; set; }
            public bool RemotePersistenceEnabled { get; set; }
        }

        public class XmlRdbKey
        {
            public string Connection { get; set; }
        }
    }

    public static class CryptoFns
    {
        /// <summary>Decrypts base64 DES cipher text; the key's first eight characters are the key
        /// and the initialisation vector.</summary>
        public static string SimpleDESDecrypt(string pText, string pKey)
        {
            byte[] key = Encoding.ASCII.GetBytes(pKey.PadRight(8).Substring(0, 8));
            byte[] data = Convert.FromBase64String(pText);
            using (DES des = DES.Create())
            using (ICryptoTransform decryptor = des.CreateDecryptor(key, key))
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
        }
    }
}
