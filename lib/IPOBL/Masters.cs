/*
 * Thin lookups over master tables, plus date and session helpers. Each query method hands its SQL
 * and parameters to DataAccess.Query, which returns the rows as table 0 of a GenericResponse.
 * DbValue turns a DataRow cell into a typed value for the other classes of this namespace.
 * Registrar and Custodian keep the connection string given at construction; the static helpers
 * take one per call.
 */
using System;
using System.Data;
using System.Globalization;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class Registrar
    {
        private readonly string conString;

        public Registrar(string ipoWebConString) { conString = ipoWebConString; }

        // T0: nRegistrarID, sRegistrarName, sShortName; an empty filter matches every registrar.
        public GenericResponse GetRegistrar(string registrarName, string shortName)
        {
            // A null name is sent as '' so that it switches its filter off; passed as NULL it
            // would be compared with the column and match no row.
            return DataAccess.Query(conString, "Registrars could not be read",
                "SELECT nRegistrarID, sRegistrarName, sShortName FROM tblRegistrars " +
                "WHERE (@p0 = '' OR sRegistrarName = @p0) AND (@p1 = '' OR sShortName = @p1) ORDER BY sRegistrarName",
                registrarName ?? string.Empty, shortName ?? string.Empty);
        }
    }

    public class Custodian
    {
        private readonly string conString;

        public Custodian(string ipoWebConString) { conString = ipoWebConString; }

        // T0: sCustodianCode, sCustodianName; an empty code gives every custodian.
        public GenericResponse GetCustodian(string custodianCode, string action)
        {
            // As with registrars, a null code becomes '' so it lists every custodian instead of
            // comparing with NULL and matching none.
            return DataAccess.Query(conString, "Custodians could not be read",
                "SELECT sCustodianCode, sCustodianName FROM tblCustodians WHERE @p0 = '' OR sCustodianCode = @p0 ORDER BY sCustodianCode",
                custodianCode ?? string.Empty);
        }
    }

    public static class FPOAppCategory
    {
        // T0: sAppShortDesc, nAppCategoryCode of the offer's investor categories.
        public static GenericResponse GetFPOApplicationCategory(string ipoWebConString, string ipoCode)
        {
            return DataAccess.Query(ipoWebConString, "Categories of offer " + ipoCode + " could not be read",
                "SELECT sAppShortDesc, nAppCategoryCode FROM tblIPOCategory WHERE sIPOCode = @p0 ORDER BY nAppCategoryCode", ipoCode);
        }
    }

    public static class IPOCommonMethods
    {
        // "dd-MM-yyyy" to "yyyy-MM-dd"; an empty date (an optional cheque date) gives null.
        public static string ConvertToNormalDate(string date)
        {
            if (string.IsNullOrEmpty(date))
                return null;
            // ParseExact throws a FormatException for any other layout or for a day that does not
            // exist. A whitespace-only string passes the check above, trims to "" and fails here
            // rather than giving null.
            return DateTime.ParseExact(date.Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        // T0: sBankName, sBankId of the active cheque banks.
        public static GenericResponse GetActivebanks(string webAdminConString)
        {
            return DataAccess.Query(webAdminConString, "Banks could not be read",
                "SELECT sBankName, sBankId FROM tblBanks WHERE bActive = @p0 ORDER BY sBankName", 1);
        }

        // A new session key of the user for the payment gateway, kept in tblSessions.
        public static string GetSessionId(string userId, string groupId, string ocProfileDbConString)
        {
            // The "N" format gives 32 hex digits without hyphens. The key is returned only after
            // the insert, so if the insert throws, the exception reaches the caller and no key is
            // handed out.
            string sSessionId = Guid.NewGuid().ToString("N");
            DataAccess.Execute(ocProfileDbConString,
                "INSERT INTO tblSessions (sSessionId, sUserId, sGroupId, dtCreated) VALUES (@p0, @p1, @p2, datetime('now', 'localtime'))",
                sSessionId, userId, groupId);
            return sSessionId;
        }
    }

    // Reads a column of a row, with NULL as the type's empty value.
    internal static class DbValue
    {
        public static string Str(DataRow row, string column) { return Convert.ToString(row[column]); }

        /// <summary>
        /// Text values are parsed with the invariant culture, so "12.5" reads as 12.5 whatever the
        /// server culture is.
        /// </summary>
        public static double Dbl(DataRow row, string column) { return row[column] == DBNull.Value ? 0 : Convert.ToDouble(row[column], CultureInfo.InvariantCulture); }

        public static int Int(DataRow row, string column) { return row[column] == DBNull.Value ? 0 : Convert.ToInt32(row[column]); }

        public static long Lng(DataRow row, string column) { return row[column] == DBNull.Value ? 0 : Convert.ToInt64(row[column]); }

        /// <summary>
        /// Only a stored 1 counts as true; NULL reads as 0 and so as false, as does 2.
        /// </summary>
        public static bool Bool(DataRow row, string column) { return Int(row, column) == 1; }

        public static DateTime Date(DataRow row, string column)
        {
            object value = row[column];
            // Empty text gives DateTime.MinValue just as NULL does; SaveTransaction turns that
            // same marker back into NULL for the cheque date.
            if (value == DBNull.Value || Convert.ToString(value) == string.Empty)
                return DateTime.MinValue;
            return value is DateTime ? (DateTime)value : DateTime.Parse(Convert.ToString(value), CultureInfo.InvariantCulture);
        }
    }
}
