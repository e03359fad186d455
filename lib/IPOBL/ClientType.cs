/*
 * Reads which client types an offer allows, using tblIPOClientTypeMap and tblClientTypes in the
 * database named at construction. There are two result shapes. GetMappedClientTypeList returns one
 * row per client type for one category. The GetClientTypeMappedList overloads return a single
 * summary row of comma lists, sharing one private query that differs only in its category filter.
 * ProcessIPOClientTypeName builds the same "code|name" list from codes that were read earlier.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class ClientType
    {
        private readonly string conString;

        public ClientType(string ipoWebConString) { conString = ipoWebConString; }

        // One row, ClientTypeCodeName "code|name,code|name": the client types whose codes stand in
        // column 0 (comma lists) of Tables[0] of GetClientTypeforIPO, named from tblClientTypes.
        public DataTable ProcessIPOClientTypeName(DataSet clientTypesForIpo)
        {
            List<string> lstCodes = new List<string>();
            foreach (DataRow row in clientTypesForIpo.Tables[0].Rows)
                lstCodes.AddRange(Convert.ToString(row[0]).Split(','));
            List<string> lstCodeNames = new List<string>();
            foreach (DataRow row in DataAccess.GetTable(conString, "SELECT sClientTypeCode, sClientTypeName FROM tblClientTypes ORDER BY sClientTypeName").Rows)
            {
                // Names are read in name order, so the output follows tblClientTypes order and not
                // the input order, and duplicate input codes add nothing. For example, the codes
                // "I,C" with names Individual and Corporate give "C|Corporate,I|Individual".
                if (lstCodes.Contains(DbValue.Str(row, "sClientTypeCode")))
                    lstCodeNames.Add(DbValue.Str(row, "sClientTypeCode") + "|" + DbValue.Str(row, "sClientTypeName"));
            }
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("ClientTypeCodeName");
            // A single row is always returned; its value is "" when no code matched.
            dtResult.Rows.Add(string.Join(",", lstCodeNames));
            return dtResult;
        }

        // T0: sClientTypeName, sClientTypeCode mapped to one category of the offer, the default first.
        public GenericResponse GetMappedClientTypeList(int categoryCode, string ipoCode, bool flag)
        {
            // Ordering by bDefault DESC puts the default type first, with the others sorted by
            // name. On a database error, ResponseStatus is false and the message names the offer.
            return DataAccess.Query(conString, "Client types of offer " + ipoCode + " could not be read",
                "SELECT t.sClientTypeName, t.sClientTypeCode FROM tblIPOClientTypeMap m " +
                "JOIN tblClientTypes t ON t.sClientTypeCode = m.sClientTypeCode " +
                "WHERE m.sIPOCode = @p0 AND m.nAppCategoryCode = @p1 ORDER BY m.bDefault DESC, t.sClientTypeName",
                ipoCode, categoryCode);
        }

        // The category by its name (sAppShortDesc).
        public GenericResponse GetClientTypeMappedList(string ipoCode, int offerStatus, bool flag, string categoryName)
        {
            // categoryName is compared with sAppShortDesc of tblIPOCategory.
            return GetClientTypeMappedList(ipoCode, "c.sAppShortDesc = @p1", categoryName);
        }

        // The category by its code; -1 for all categories of the offer.
        public GenericResponse GetClientTypeMappedList(string ipoCode, int offerStatus, bool flag, int categoryCode)
        {
            // A categoryCode of -1 makes the first test true, so every category of the offer is
            // included.
            return GetClientTypeMappedList(ipoCode, "(@p1 = -1 OR c.nAppCategoryCode = @p1)", categoryCode);
        }

        // One row (none when nothing is mapped): ClientTypeCodeName "code|name,...", sDefault (the
        // default code, or "") and sClientTypeCode "code,code".
        private GenericResponse GetClientTypeMappedList(string ipoCode, string categoryFilter, object category)
        {
            // The inner query groups by client type, so a type mapped to several categories
            // appears only once, and it counts as default if any of its mappings is. The join with
            // tblIPOCategory drops mappings whose category has no row. Over no rows, group_concat
            // gives NULL and the outer WHERE drops that row, so the table is empty rather than a
            // row of NULLs. When several types are default, sDefault holds the greatest code.
            return DataAccess.Query(conString, "Client types of offer " + ipoCode + " could not be read",
                "SELECT * FROM (SELECT group_concat(sClientTypeCode || '|' || sClientTypeName) AS ClientTypeCodeName, " +
                "IFNULL(MAX(CASE WHEN bDefault = 1 THEN sClientTypeCode END), '') AS sDefault, group_concat(sClientTypeCode) AS sClientTypeCode " +
                "FROM (SELECT m.sClientTypeCode, t.sClientTypeName, MAX(m.bDefault) AS bDefault FROM tblIPOClientTypeMap m " +
                "JOIN tblClientTypes t ON t.sClientTypeCode = m.sClientTypeCode " +
                "JOIN tblIPOCategory c ON c.sIPOCode = m.sIPOCode AND c.nAppCategoryCode = m.nAppCategoryCode " +
                "WHERE m.sIPOCode = @p0 AND " + categoryFilter + " GROUP BY m.sClientTypeCode, t.sClientTypeName ORDER BY t.sClientTypeName)) " +
                "WHERE ClientTypeCodeName IS NOT NULL",
                ipoCode, category);
        }
    }
}
