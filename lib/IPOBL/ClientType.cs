using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class ClientType
    {
        private readonly string conString;

        public ClientType(string ipoWebConString) { conString = ipoWebConString; }

        public DataTable ProcessIPOClientTypeName(DataSet clientTypesForIpo) { throw new NotImplementedException(); }

        public GenericResponse GetMappedClientTypeList(int categoryCode, string ipoCode, bool flag) { throw new NotImplementedException(); }

        public GenericResponse GetClientTypeMappedList(string ipoCode, int offerStatus, bool flag, string categoryName) { throw new NotImplementedException(); }

        public GenericResponse GetClientTypeMappedList(string ipoCode, int offerStatus, bool flag, int categoryCode) { throw new NotImplementedException(); }
    }
}
