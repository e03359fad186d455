using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class IPOTransaction
    {
        public GenericResponse GetDuplicatePANDetails(string ipoWebConString, string ipoCode, string pan, string applicationNo) { throw new NotImplementedException(); }

        public GenericResponse ExportDuplicatePANCSVFile(DataTable data, string physicalPath) { throw new NotImplementedException(); }
    }
}
