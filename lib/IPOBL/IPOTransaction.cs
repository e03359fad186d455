/*
 * Reads the other applications of an offer that share a PAN, and writes any DataTable out as a CSV
 * file; a caller can chain the two by passing the query's table to the export. Both report through
 * GenericResponse. The read leaves its error handling to DataAccess.Query, while the export
 * catches every exception and turns it into a false status with a message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class IPOTransaction
    {
        // T0: the other applications (latest revision) of the offer that carry the PAN.
        public GenericResponse GetDuplicatePANDetails(string ipoWebConString, string ipoCode, string pan, string applicationNo)
        {
            // The PAN is upper-cased here and the stored PAN through UPPER, so "ab12" matches
            // "AB12". The application number is trimmed and compared as text to leave out the
            // caller's own application. The subquery keeps only the highest revision of each
            // application.
            return DataAccess.Query(ipoWebConString, "Applications with PAN " + pan + " could not be read",
                "SELECT b.nApplicationNo, b.sIPOCode, b.sPAN, b.sFirstName, b.sLastName, b.sClientId, b.sGroupId, b.nIPOCategoryCode, " +
                "b.nQuantity1, b.dPrice1, b.dBidAmount, b.sBidStatus, b.dtEntered FROM tblBids b " +
                "WHERE b.sIPOCode = @p0 AND UPPER(b.sPAN) = @p1 AND CAST(b.nApplicationNo AS TEXT) <> @p2 " +
                "AND b.nRevisionNo = (SELECT MAX(r.nRevisionNo) FROM tblBids r WHERE r.nApplicationNo = b.nApplicationNo) ORDER BY b.nApplicationNo",
                ipoCode, (pan ?? string.Empty).ToUpper(), (applicationNo ?? string.Empty).Trim());
        }

        // Writes the table as CSV (a header line of the column names) at the path.
        public GenericResponse ExportDuplicatePANCSVFile(DataTable data, string physicalPath)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                using (StreamWriter writer = new StreamWriter(physicalPath, false))
                {
                    List<string> lstFields = new List<string>();
                    foreach (DataColumn column in data.Columns)
                        lstFields.Add(CsvField(column.ColumnName));
                    writer.WriteLine(string.Join(",", lstFields));
                    foreach (DataRow row in data.Rows)
                    {
                        lstFields.Clear();
                        foreach (object value in row.ItemArray)
                            lstFields.Add(CsvField(Convert.ToString(value)));
                        writer.WriteLine(string.Join(",", lstFields));
                    }
                }
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("The CSV file could not be written: " + ex.Message);
            }
            return objResponse;
        }

        private static string CsvField(string value)
        {
            // Quotes a field only when it holds a comma, quote or line break, and doubles any
            // inner quotes: a,"b becomes "a,""b", while plain text passes through unchanged.
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
