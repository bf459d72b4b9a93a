namespace TimeCard.Helper_Classes
{
    using IdeaBlade.Persistence;
    using Models;

    /// <summary>
    /// The company and workstation this program runs for. The company code and store number come
    /// from the company settings that the validation fills.
    /// </summary>
    public class cCompany
    {
        public static long CompanyCode
        {
            get { return Settings.CompanySettings.Default.CompanyCode; }
        }

        public static string CurrentStoreNum
        {
            get { return Settings.CompanySettings.Default.CurrentStoreNum; }
        }

        public static string LocationId { get; set; }

        public static long currentAddressId { get; set; }

        public static CompanyInfo aCurrentCompany { get; set; }

        public static QueryStrategy DefaultStrategy
        {
            get { return QueryStrategy.Normal; }
        }
    }
}
