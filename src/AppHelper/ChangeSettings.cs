namespace AppHelper
{
    using System.Configuration;

    public class ChangeSettings
    {
        /// <summary>
        /// The data-source connection string kept in the program's config file under "default",
        /// the one IdeaBladeConfig starts from.
        /// </summary>
        public static string ViewKey()
        {
            return ConfigurationManager.ConnectionStrings["default"].ConnectionString;
        }
    }
}
