using System;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class Registrar
    {
        private readonly string conString;

        public Registrar(string ipoWebConString) { conString = ipoWebConString; }

        public GenericResponse GetRegistrar(string registrarName, string shortName) { throw new NotImplementedException(); }
    }

    public class Custodian
    {
        private readonly string conString;

        public Custodian(string ipoWebConString) { conString = ipoWebConString; }

        public GenericResponse GetCustodian(string custodianCode, string action) { throw new NotImplementedException(); }
    }

    public static class FPOAppCategory
    {
        public static GenericResponse GetFPOApplicationCategory(string ipoWebConString, string ipoCode) { throw new NotImplementedException(); }
    }

    public static class IPOCommonMethods
    {
        public static string ConvertToNormalDate(string date) { throw new NotImplementedException(); }

        public static GenericResponse GetActivebanks(string webAdminConString) { throw new NotImplementedException(); }

        public static string GetSessionId(string userId, string groupId, string ocProfileDbConString) { throw new NotImplementedException(); }
    }
}
