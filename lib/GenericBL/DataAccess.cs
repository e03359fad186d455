/*
 * Each call opens its own SQLite connection, binds the values by position, runs the SQL and
 * disposes the connection before returning. GetTable, GetValue and Execute are thin wrappers over
 * Open and Command. Query wraps GetDataSet and reports errors in a GenericResponse instead of
 * throwing them.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using Mono.Data.Sqlite;

namespace FT.GenericBL
{
    // Runs parameterised SQL against the SQLite database that a connection string names.
    // The values of a call are bound in order to @p0, @p1, ...
    public static class DataAccess
    {
        public static SqliteConnection Open(string conString)
        {
            // The |DataDirectory| token is replaced with the AppDomain's DataDirectory, or else
            // the site's App_Data folder, with any trailing slash or backslash trimmed and "/"
            // appended. For example, "C:\site\App_Data\" becomes "C:\site\App_Data/".
            if (conString.Contains("|DataDirectory|"))
            {
                string dataDir = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(dataDir))
                    dataDir = Path.Combine(HttpRuntime.AppDomainAppPath ?? ".", "App_Data");
                conString = conString.Replace("|DataDirectory|", dataDir.TrimEnd('/', '\\') + "/");
            }
            SqliteConnection con = new SqliteConnection(conString);
            // The connection is returned open, and the caller owns it and must dispose it, as
            // every method below does with using.
            con.Open();
            return con;
        }

        public static SqliteCommand Command(SqliteConnection con, string sql, params object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, con);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        // One table a statement: "SELECT ...; SELECT ..." gives Tables[0], Tables[1], ...
        public static DataSet GetDataSet(string conString, string sql, params object[] values)
        {
            DataSet ds = new DataSet();
            using (SqliteConnection con = Open(conString))
            using (SqliteCommand cmd = Command(con, sql, values))
            using (SqliteDataAdapter da = new SqliteDataAdapter(cmd))
            {
                // Fill adds one table to the DataSet for each result set in the batch, in
                // statement order.
                da.Fill(ds);
            }
            return ds;
        }

        // A response with the tables of the statements (as GetDataSet), ResponseStatus true; on an
        // error ResponseStatus false and the message failure + ": " + the error's message.
        public static GenericResponse Query(string conString, string failure, string sql, params object[] values)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                objResponse.ResponseDataset = GetDataSet(conString, sql, values);
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add(failure + ": " + ex.Message);
            }
            return objResponse;
        }

        public static DataTable GetTable(string conString, string sql, params object[] values)
        {
            // Only the first result set is returned; the tables of any later statements are
            // dropped.
            return GetDataSet(conString, sql, values).Tables[0];
        }

        public static object GetValue(string conString, string sql, params object[] values)
        {
            using (SqliteConnection con = Open(conString))
            using (SqliteCommand cmd = Command(con, sql, values))
            {
                // Returns the first column of the first row, or null when the query returns no
                // rows.
                return cmd.ExecuteScalar();
            }
        }

        public static int Execute(string conString, string sql, params object[] values)
        {
            using (SqliteConnection con = Open(conString))
            using (SqliteCommand cmd = Command(con, sql, values))
            {
                // Returns the number of rows that the statement changed.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
