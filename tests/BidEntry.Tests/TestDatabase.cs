/*
 * Finds the repository root and builds a throwaway SQLite database from its schema script.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace BidEntry.Tests
{
    // A fresh SQLite file built from db/ipo.sql, as the start command builds the site's.
    public static class TestDatabase
    {
        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "BidEntry.csproj")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        public static string Create()
        {
            string file = Path.Combine(Path.GetTempPath(), "ipo-test-" + Guid.NewGuid().ToString("N") + ".db");
            string conString = "Data Source=" + file;
            using (SqliteConnection con = new SqliteConnection(conString))
            {
                con.Open();
                // The whole script is sent as a single command. The temporary file stays on disk
                // after the connection closes, and the method returns its connection string rather
                // than its path.
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(RepoRoot, "db", "ipo.sql")), con))
                    cmd.ExecuteNonQuery();
            }
            return conString;
        }
    }
}
