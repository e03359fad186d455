using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    [Serializable]
    public class UserDetails
    {
        private readonly string conString;

        public UserDetails(string ipoWebConString) { conString = ipoWebConString; }

        public string ClientId { get; set; }
        public string GroupId { get; set; }
        public string WAUserId { get; set; }
        public string BranchCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ClientType { get; set; }
        public int IPOCategoryCode { get; set; }
        public string BrokerCode { get; set; }
        public string SubBrokerCode { get; set; }
        public string PAN { get; set; }
        public string DPId { get; set; }
        public string DPIdName { get; set; }
        public string DPIdnName { get; set; }
        public string DPRemark { get; set; }
        public string BeneficiaryId { get; set; }
        public string CustodianCode { get; set; }
        public string Address1 { get; set; }
        public bool ODINUser { get; set; }
        public string UCC { get; set; }
        public double IPOBalance { get; set; }
        public DataTable BeneficiaryDetails { get; set; }

        public GenericResponse GetRegisteredClientDetails(string clientId, string groupId, string omConString, string pgwDbConString, string extra) { throw new NotImplementedException(); }

        public GenericResponse GetManualClientDetails(string pan, string beneficiaryId, bool byBeneficiaryId) { throw new NotImplementedException(); }

        public GenericResponse GetClientUCCDetails(string clientId, string groupId, string webAdminConString) { throw new NotImplementedException(); }

        public static double GetFundDetails(string userId, string groupId, bool flag, string omConString, string pgwDbConString) { throw new NotImplementedException(); }
    }
}
