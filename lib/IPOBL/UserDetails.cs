/*
 * Holds a client's identity, depository and balance details and fills them from one of two
 * sources. GetRegisteredClientDetails reads the registered client tables, and
 * GetManualClientDetails rebuilds a walk-in client from the newest of its earlier bids. Either
 * loader sets BeneficiaryDetails to a table with the same four column names, whichever source was
 * used. The UCC lookup and GetFundDetails only read and return values and leave the properties
 * untouched. Fields a loader does not read keep their earlier values.
 */
using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    [Serializable]
    public class UserDetails
    {
        /// <summary>
        /// This is used by both loaders; GetClientUCCDetails and GetFundDetails take their
        /// connection string per call.
        /// </summary>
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
        /// <summary>
        /// Not read from a column: Transaction.GetTransactionDetails joins DPId and DPIdName into
        /// it with a hyphen.
        /// </summary>
        public string DPIdnName { get; set; }
        public string DPRemark { get; set; }
        public string BeneficiaryId { get; set; }
        public string CustodianCode { get; set; }
        public string Address1 { get; set; }
        public bool ODINUser { get; set; }
        public string UCC { get; set; }
        public double IPOBalance { get; set; }
        /// <summary>
        /// Each loader replaces this with table 1 of its result, one row per beneficiary.
        /// </summary>
        public DataTable BeneficiaryDetails { get; set; }

        // Fills the registered client's details from tblClients. ResponseDataset: T0 the client,
        // T1 its beneficiaries (as BeneficiaryDetails), T2 its bank accounts (sBankId,
        // sBankBranchCity, sAccountNo).
        public GenericResponse GetRegisteredClientDetails(string clientId, string groupId, string omConString, string pgwDbConString, string extra)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // Three statements in one batch return three tables in order, all filtered by the
                // same client and group parameters. In the second statement, a NULL remark makes
                // the comparison NULL, so the CASE falls to '' and the id stands alone; a remark
                // "joint" turns id 1234 into 1234-joint.
                DataSet dsClient = DataAccess.GetDataSet(conString,
                    "SELECT * FROM tblClients WHERE sClientId = @p0 AND sGroupId = @p1; " +
                    "SELECT sBeneficiaryId AS sClientBeneficiaryId, sBeneficiaryId || CASE WHEN sRemark <> '' THEN '-' || sRemark ELSE '' END AS sClientBeneficiaryIdNRemark, " +
                    "sDPId || '-' || sDPName AS sDPIdAndName, sDPId FROM tblClientBeneficiary WHERE sClientId = @p0 AND sGroupId = @p1 ORDER BY rowid; " +
                    "SELECT sBankId, sBankBranchCity, sAccountNo FROM tblClientBankAccounts WHERE sClientId = @p0 AND sGroupId = @p1 ORDER BY rowid",
                    clientId, groupId);
                // A missing client fails the call but leaves the properties as they were; rows
                // beyond the first are ignored.
                if (dsClient.Tables[0].Rows.Count == 0)
                {
                    objResponse.ResponseStatus = false;
                    objResponse.Messages.Add("Client " + clientId + " of group " + groupId + " does not exist.");
                    return objResponse;
                }
                DataRow row = dsClient.Tables[0].Rows[0];
                ClientId = DbValue.Str(row, "sClientId");
                GroupId = DbValue.Str(row, "sGroupId");
                // BranchCode is taken from the group id, not from a column of its own.
                BranchCode = GroupId;
                FirstName = DbValue.Str(row, "sFirstName");
                LastName = DbValue.Str(row, "sLastName");
                PAN = DbValue.Str(row, "sPAN");
                Address1 = DbValue.Str(row, "sAddress1");
                BrokerCode = DbValue.Str(row, "sBrokerCode");
                SubBrokerCode = DbValue.Str(row, "sSubBrokerCode");
                CustodianCode = DbValue.Str(row, "sCustodianCode");
                ClientType = DbValue.Str(row, "sClientType");
                IPOBalance = DbValue.Dbl(row, "dIPOBalance");
                // WAUserId, DPId, DPIdName, DPRemark, UCC and ODINUser are not set here and keep
                // their previous values.
                BeneficiaryDetails = dsClient.Tables[1];
                objResponse.ResponseDataset = dsClient;
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("Details of client " + clientId + " could not be read: " + ex.Message);
            }
            return objResponse;
        }

        // A walk-in client known from earlier bids (tblBids, bManualClient 1): by PAN, or with an
        // empty PAN by beneficiary id (the 8 characters after an NSDL DP id, or 16); byBeneficiaryId
        // narrows a PAN to that beneficiary. T0: the matching bids, latest first (sPAN, names,
        // codes); T1: their beneficiaries (as BeneficiaryDetails).
        public GenericResponse GetManualClientDetails(string pan, string beneficiaryId, bool byBeneficiaryId)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // AND binds tighter than OR, so a row matches on PAN or, only when no PAN is
                // given, on a beneficiary id written either bare or with the DP id in front. The
                // last clause adds the beneficiary condition only when byBeneficiaryId is true.
                // The same text feeds both queries, so both tables describe the same bids.
                string strFilter = "bManualClient = 1 AND (UPPER(sPAN) = @p0 OR @p0 = '' AND (sBeneficiaryId = @p1 OR sDPId || sBeneficiaryId = @p1)) " +
                    "AND (@p2 = 0 OR sBeneficiaryId = @p1 OR sDPId || sBeneficiaryId = @p1)";
                // The first query's order puts the newest bid first, and that row supplies the
                // properties below. The second query normalises each beneficiary: a stored id of
                // 16 characters is kept, a shorter one gets its DP id in front, and DISTINCT folds
                // repeats from several bids into one row.
                objResponse.ResponseDataset = DataAccess.GetDataSet(conString,
                    "SELECT sPAN, sFirstName, sLastName, sBrokerCode, sSubBrokerCode, sCustodianCode, sAddress1, sGroupId, sClientType " +
                    "FROM tblBids WHERE " + strFilter + " ORDER BY dtEntered DESC, nApplicationNo DESC, nRevisionNo DESC; " +
                    "SELECT DISTINCT CASE WHEN LENGTH(sBeneficiaryId) = 16 THEN sBeneficiaryId ELSE sDPId || sBeneficiaryId END AS sClientBeneficiaryId, " +
                    "CASE WHEN LENGTH(sBeneficiaryId) = 16 THEN sBeneficiaryId ELSE sDPId || sBeneficiaryId END || CASE WHEN IFNULL(sDPRemark, '') <> '' THEN '-' || sDPRemark ELSE '' END AS sClientBeneficiaryIdNRemark, " +
                    "sDPId || '-' || sDPIdName AS sDPIdAndName, sDPId FROM tblBids WHERE " + strFilter,
                    (pan ?? string.Empty).ToUpper(), beneficiaryId ?? string.Empty, byBeneficiaryId ? 1 : 0);
                // This is set before the row check, so an empty beneficiary table replaces the old
                // one even when no client is found.
                BeneficiaryDetails = objResponse.ResponseDataset.Tables[1];
                if (objResponse.ResponseDataset.Tables[0].Rows.Count == 0)
                {
                    objResponse.ResponseStatus = false;
                    objResponse.Messages.Add(!string.IsNullOrEmpty(pan) ? "No walk-in client with PAN " + pan + " is known." : "No walk-in client with beneficiary id " + beneficiaryId + " is known.");
                    return objResponse;
                }
                DataRow row = objResponse.ResponseDataset.Tables[0].Rows[0];
                PAN = DbValue.Str(row, "sPAN");
                FirstName = DbValue.Str(row, "sFirstName");
                LastName = DbValue.Str(row, "sLastName");
                BrokerCode = DbValue.Str(row, "sBrokerCode");
                SubBrokerCode = DbValue.Str(row, "sSubBrokerCode");
                CustodianCode = DbValue.Str(row, "sCustodianCode");
                Address1 = DbValue.Str(row, "sAddress1");
                GroupId = DbValue.Str(row, "sGroupId");
                ClientType = DbValue.Str(row, "sClientType");
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("Walk-in client details could not be read: " + ex.Message);
            }
            return objResponse;
        }

        // T0: sNSEUCC, sBSEUCC of the client ("" = none); a client without UCCs answers false.
        public GenericResponse GetClientUCCDetails(string clientId, string groupId, string webAdminConString)
        {
            GenericResponse objResponse = DataAccess.Query(webAdminConString, "UCC of client " + clientId + " could not be read",
                "SELECT sNSEUCC, sBSEUCC FROM tblClientUCC WHERE sClientId = @p0 AND sGroupId = @p1", clientId, groupId);
            // A failed query already carries status false and its own message, so only a
            // successful read with no rows is turned into a failure here; if there are several
            // rows, all are returned.
            if (objResponse.ResponseStatus && objResponse.ResponseDataset.Tables[0].Rows.Count == 0)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("Client " + clientId + " has no UCC.");
            }
            return objResponse;
        }

        // The client's available IPO amount (tblClients.dIPOBalance); 0 for an unknown client.
        public static double GetFundDetails(string userId, string groupId, bool flag, string omConString, string pgwDbConString)
        {
            object balance = DataAccess.GetValue(omConString, "SELECT dIPOBalance FROM tblClients WHERE sClientId = @p0 AND sGroupId = @p1", userId, groupId);
            // Both null and DBNull give 0, so a NULL stored balance also reads as 0.
            return balance == null || balance == DBNull.Value ? 0 : Convert.ToDouble(balance);
        }
    }
}
