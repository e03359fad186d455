/*
 * Static accessors that read web.config appSettings on each access, with no caching of their own;
 * IsAdminUser reads the signed-in user instead. Most of them return the raw string, which is null
 * when the key is absent.
 */
using System;
using System.Configuration;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        /// <summary>
        /// The code 99 here matches the non-custodial case of nAppCategoryCode in
        /// IPO.GetIPOBrokerSpecificDetails.
        /// </summary>
        public enum IPOCategory { Retail = 1, NIB = 2, QIB = 3, Employee = 4, Non_Custodial = 99 }

        // True for a back-office user (the flag on the signed-in user's record).
        public static bool IsAdminUser
        {
            // Returns false when no user is signed in, rather than failing.
            get { return FT.SessionManager.GetLoggedinUser != null && FT.SessionManager.GetLoggedinUser.IsAdmin; }
        }

        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            // Only the exact text "ON" turns stack traces on; "on" or a missing key gives false.
            get { return ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"] == "ON"; }
        }
    }

    public static class IPOConfigManager
    {
        public static string IPO_ASBA_DETAILS_MODIFICATION_ALLOWED { get { return ConfigurationManager.AppSettings["IPO_ASBA_DETAILS_MODIFICATION_ALLOWED"]; } }
        public static string IPO_ASBA_DETAILS_REVISION_ALLOWED { get { return ConfigurationManager.AppSettings["IPO_ASBA_DETAILS_REVISION_ALLOWED"]; } }
        public static string IPO_PAYMENT_MODES { get { return ConfigurationManager.AppSettings["IPO_PAYMENT_MODES"]; } }
        public static string IPO_ASBA_POPULATE_DEFAULT_BANK { get { return ConfigurationManager.AppSettings["IPO_ASBA_POPULATE_DEFAULT_BANK"]; } }
        /// <summary>
        /// A missing key converts to 0, while non-numeric text throws a FormatException on every
        /// read.
        /// </summary>
        public static int IPO_APPLICATION_NUMBER_LENGTH { get { return Convert.ToInt32(ConfigurationManager.AppSettings["IPO_APPLICATION_NUMBER_LENGTH"]); } }
        public static string IPO_TERMS_CONDITIONS_FILE { get { return ConfigurationManager.AppSettings["IPO_TERMS_CONDITIONS_FILE"]; } }
    }

    public static class AdminConfigManager
    {
        public static string PAN_VERIFY_URL { get { return ConfigurationManager.AppSettings["PAN_VERIFY_URL"]; } }
    }
}
