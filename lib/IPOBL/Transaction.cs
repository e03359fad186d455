/*
 * Holds one IPO bid application and its client, and moves it to and from tblBids through the
 * connection given at construction. GetTransactionDetails loads the newest revision of an
 * application into the properties and into User. SaveTransaction writes the properties and User
 * back as a new row, so an application's history is a series of rows told apart by revision
 * number, not updates in place. Saving expects prices and amounts scaled by 100 and divides them,
 * whereas loading returns the stored rupee values unscaled. Both methods catch every exception and
 * answer through GenericResponse.
 */
using System;
using System.Data;
using FT.GenericBL;
using Mono.Data.Sqlite;

namespace FT.IPOBL
{
    /// <summary>
    /// UserDetails is marked serializable as well, which the User property needs for this object to
    /// serialize as a whole.
    /// </summary>
    [Serializable]
    public class Transaction
    {
        private readonly string conString;

        public Transaction(string ipoWebConString)
        {
            conString = ipoWebConString;
            // User shares this connection string and exists from construction, so the loader below
            // can set its fields directly.
            User = new UserDetails(ipoWebConString);
        }

        public enum OfferType { Demat = 3 }

        public UserDetails User { get; set; }
        public string IPOCode { get; set; }
        /// <summary>
        /// A BidMode of 2 makes SaveTransaction number the row as the next revision of
        /// ApplicationNo; any other value saves revision 0.
        /// </summary>
        public int BidMode { get; set; }
        public bool ManualClient { get; set; }
        public string sHdSearch { get; set; }
        /// <summary>
        /// A value of 0 asks SaveTransaction for a new number, and any other value is kept; after a
        /// save this holds the number actually stored.
        /// </summary>
        public long ApplicationNo { get; set; }
        /// <summary>
        /// Saved as 1 or 0. Rows saved with 1 are left out when the next new application number is
        /// computed, so their numbers do not push the sequence up.
        /// </summary>
        public bool ExternalApplication { get; set; }
        public double BestBidAmount { get; set; }
        public int BestBid { get; set; }
        public long Quantity1 { get; set; }
        public long Quantity2 { get; set; }
        public long Quantity3 { get; set; }
        public double Price1 { get; set; }
        public double Price2 { get; set; }
        public double Price3 { get; set; }
        public double Discount1 { get; set; }
        public double Discount2 { get; set; }
        public double Discount3 { get; set; }
        public double PayableAmt1 { get; set; }
        public double PayableAmt2 { get; set; }
        public double PayableAmt3 { get; set; }
        public short TotalBids { get; set; }
        public int PaymentMode { get; set; }
        public string ChequeNo { get; set; }
        public string MICRCode { get; set; }
        public string ChequeBranch { get; set; }
        /// <summary>
        /// DateTime.MinValue stands for no cheque date: it is saved as NULL, and a NULL or empty
        /// column loads back as MinValue.
        /// </summary>
        public DateTime ChequeDate { get; set; }
        public string ASBALocationCode { get; set; }
        public string ASBALocationName { get; set; }
        public string ASBABankCode { get; set; }
        public string ASBABankName { get; set; }
        public string ASBABranchName { get; set; }
        public string ASBAAccountNo { get; set; }
        public string BidEnteredByClientId { get; set; }
        public string BidEnteredByGroupId { get; set; }
        public int BidType { get; set; }
        public double MarginAmount { get; set; }
        public double PayableAmount { get; set; }
        public double BidAmount { get; set; }
        public int Exchange { get; set; }
        public string BidStatus { get; set; }
        public string PGReferenceNo { get; set; }
        public int PreviousPaymentMode { get; set; }
        public string PreviousPGRefNo { get; set; }
        public double PreviousMarginAmt { get; set; }
        /// <summary>
        /// This is 0 for the first row of an application and is set from the stored row after each
        /// save.
        /// </summary>
        public int RevisionNo { get; set; }

        // T0: one row a category of the offer; column 0 (sClientTypeCode) the comma list of its client types.
        public static GenericResponse GetClientTypeforIPO(string ipoWebConString, string ipoCode)
        {
            // Grouping by category with group_concat gives one row per category, so a category
            // mapped to two client types yields both codes joined by a comma. SQLite does not fix
            // the order within that list.
            return DataAccess.Query(ipoWebConString, "Client types of offer " + ipoCode + " could not be read",
                "SELECT group_concat(sClientTypeCode) AS sClientTypeCode, nAppCategoryCode FROM tblIPOClientTypeMap " +
                "WHERE sIPOCode = @p0 GROUP BY nAppCategoryCode ORDER BY nAppCategoryCode", ipoCode);
        }

        // Fills the object and its User from the latest revision of the application, in rupees.
        public GenericResponse GetTransactionDetails(string applicationNo, string ipoCode, string omConString, string pgwDbConString)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // The LEFT JOIN keeps the bid when no matching client row exists, and IFNULL then
                // gives a balance of 0. Convert.ToInt64 throws for a non-numeric number, which the
                // catch below reports as a failed read.
                objResponse.ResponseDataset = DataAccess.GetDataSet(conString,
                    "SELECT b.*, IFNULL(c.dIPOBalance, 0) AS dIPOBalance FROM tblBids b " +
                    "LEFT JOIN tblClients c ON c.sClientId = b.sClientId AND c.sGroupId = b.sGroupId " +
                    "WHERE b.nApplicationNo = @p0 AND b.sIPOCode = @p1 ORDER BY b.nRevisionNo DESC LIMIT 1",
                    Convert.ToInt64(applicationNo), ipoCode);
                // The response then carries an empty table 0 and status false, and the properties
                // keep whatever they held before.
                if (objResponse.ResponseDataset.Tables[0].Rows.Count == 0)
                {
                    objResponse.ResponseStatus = false;
                    objResponse.Messages.Add("Application " + applicationNo + " of offer " + ipoCode + " does not exist.");
                    return objResponse;
                }
                DataRow row = objResponse.ResponseDataset.Tables[0].Rows[0];
                IPOCode = DbValue.Str(row, "sIPOCode");
                ApplicationNo = DbValue.Lng(row, "nApplicationNo");
                RevisionNo = DbValue.Int(row, "nRevisionNo");
                BidMode = DbValue.Int(row, "nBidMode");
                // Flags are stored as 1 or 0 and DbValue.Bool treats only 1 as true, which matches
                // the 1 : 0 values that SaveTransaction writes.
                ManualClient = DbValue.Bool(row, "bManualClient");
                ExternalApplication = DbValue.Bool(row, "bExternalApplication");
                sHdSearch = DbValue.Str(row, "sHdSearch");
                BidType = DbValue.Int(row, "nBidType");
                PaymentMode = DbValue.Int(row, "nPaymentMode");
                Exchange = DbValue.Int(row, "nExchange");
                BidStatus = DbValue.Str(row, "sBidStatus");
                Quantity1 = DbValue.Lng(row, "nQuantity1");
                Price1 = DbValue.Dbl(row, "dPrice1");
                Discount1 = DbValue.Dbl(row, "dDiscount1");
                PayableAmt1 = DbValue.Dbl(row, "dPayableAmt1");
                Quantity2 = DbValue.Lng(row, "nQuantity2");
                Price2 = DbValue.Dbl(row, "dPrice2");
                Discount2 = DbValue.Dbl(row, "dDiscount2");
                PayableAmt2 = DbValue.Dbl(row, "dPayableAmt2");
                Quantity3 = DbValue.Lng(row, "nQuantity3");
                Price3 = DbValue.Dbl(row, "dPrice3");
                Discount3 = DbValue.Dbl(row, "dDiscount3");
                PayableAmt3 = DbValue.Dbl(row, "dPayableAmt3");
                TotalBids = (short)DbValue.Int(row, "nTotalBids");
                BestBid = DbValue.Int(row, "nBestBid");
                BestBidAmount = DbValue.Dbl(row, "dBestBidAmount");
                MarginAmount = DbValue.Dbl(row, "dMarginAmount");
                PayableAmount = DbValue.Dbl(row, "dPayableAmount");
                BidAmount = DbValue.Dbl(row, "dBidAmount");
                ChequeNo = DbValue.Str(row, "sChequeNo");
                MICRCode = DbValue.Str(row, "sMICRCode");
                ChequeBranch = DbValue.Str(row, "sChequeBranch");
                ChequeDate = DbValue.Date(row, "dtChequeDate");
                ASBALocationCode = DbValue.Str(row, "sASBALocationCode");
                ASBALocationName = DbValue.Str(row, "sASBALocationName");
                ASBABankCode = DbValue.Str(row, "sASBABankCode");
                ASBABankName = DbValue.Str(row, "sASBABankName");
                ASBABranchName = DbValue.Str(row, "sASBABranchName");
                ASBAAccountNo = DbValue.Str(row, "sASBAAccountNo");
                PGReferenceNo = DbValue.Str(row, "sPGReferenceNo");
                BidEnteredByClientId = DbValue.Str(row, "sBidEnteredByClientId");
                BidEnteredByGroupId = DbValue.Str(row, "sBidEnteredByGroupId");
                PreviousPaymentMode = DbValue.Int(row, "nPreviousPaymentMode");
                PreviousPGRefNo = DbValue.Str(row, "sPreviousPGRefNo");
                PreviousMarginAmt = DbValue.Dbl(row, "dPreviousMarginAmt");
                // User is refilled from the bid row itself, so these are the client details as
                // they stood when this revision was saved, not the current tblClients row; only
                // the balance comes from tblClients.
                User.ClientId = DbValue.Str(row, "sClientId");
                User.GroupId = DbValue.Str(row, "sGroupId");
                User.WAUserId = DbValue.Str(row, "sWAUserId");
                User.BranchCode = DbValue.Str(row, "sBranchCode");
                User.FirstName = DbValue.Str(row, "sFirstName");
                User.LastName = DbValue.Str(row, "sLastName");
                User.ClientType = DbValue.Str(row, "sClientType");
                User.IPOCategoryCode = DbValue.Int(row, "nIPOCategoryCode");
                User.BrokerCode = DbValue.Str(row, "sBrokerCode");
                User.SubBrokerCode = DbValue.Str(row, "sSubBrokerCode");
                User.PAN = DbValue.Str(row, "sPAN");
                User.Address1 = DbValue.Str(row, "sAddress1");
                User.CustodianCode = DbValue.Str(row, "sCustodianCode");
                User.UCC = DbValue.Str(row, "sUCC");
                User.DPId = DbValue.Str(row, "sDPId");
                User.DPIdName = DbValue.Str(row, "sDPIdName");
                // Built here rather than read from a column: DP id "12" and name "Name" give
                // "12-Name", and two empty columns give "-".
                User.DPIdnName = User.DPId + "-" + User.DPIdName;
                User.BeneficiaryId = DbValue.Str(row, "sBeneficiaryId");
                User.DPRemark = DbValue.Str(row, "sDPRemark");
                User.ODINUser = DbValue.Bool(row, "bODINUser");
                User.IPOBalance = DbValue.Dbl(row, "dIPOBalance");
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("Application " + applicationNo + " could not be read: " + ex.Message);
            }
            return objResponse;
        }

        // Saves the object as the page hands it (prices and amounts x100) as a row of tblBids in
        // rupees. A new bid takes a new application number unless it brings one, and revision 0; a
        // revision keeps the application number and takes the next revision number. A bid without
        // a status is pending ("P"). ApplicationNo, RevisionNo and BidStatus are set on the object.
        public GenericResponse SaveTransaction()
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // The default is set before the insert, so the object shows "P" afterwards even if
                // the insert then fails.
                if (string.IsNullOrEmpty(BidStatus))
                    BidStatus = "P";
                // One connection carries both the insert and the read-back, which
                // last_insert_rowid() needs because it reports the last row inserted on that same
                // connection. In the arguments, Price1 to Price3, BestBidAmount, MarginAmount,
                // PayableAmount, BidAmount and PreviousMarginAmt are divided by 100, so a price of
                // 12550 is stored as 125.5. Discounts and the per-bid payable amounts are stored
                // as given, CustodianCode and DPRemark are sent as '' when null, and a MinValue
                // cheque date is sent as NULL.
                using (SqliteConnection con = DataAccess.Open(conString))
                {
                    // The first two values are computed in SQL from @p0 (ApplicationNo) and @p1
                    // (BidMode), and @p1 also fills the nBidMode column. With no non-external rows
                    // yet, a new number is 10000000 + 1 = 10000001; otherwise it is the highest
                    // such number plus 1. A revision of an application whose rows have revisions 0
                    // and 1 gets 2, and one with no rows gets -1 + 1 = 0.
                    DataAccess.Command(con,
                        "INSERT INTO tblBids (nApplicationNo, nRevisionNo, sIPOCode, dtEntered, nBidMode, bManualClient, bExternalApplication, sHdSearch, " +
                        "nBidType, nPaymentMode, nExchange, sBidStatus, nQuantity1, dPrice1, dDiscount1, dPayableAmt1, nQuantity2, dPrice2, dDiscount2, dPayableAmt2, " +
                        "nQuantity3, dPrice3, dDiscount3, dPayableAmt3, nTotalBids, nBestBid, dBestBidAmount, dMarginAmount, dPayableAmount, dBidAmount, " +
                        "sChequeNo, sMICRCode, sChequeBranch, dtChequeDate, sASBALocationCode, sASBALocationName, sASBABankCode, sASBABankName, sASBABranchName, sASBAAccountNo, " +
                        "sPGReferenceNo, sBidEnteredByClientId, sBidEnteredByGroupId, sClientId, sGroupId, sWAUserId, sBranchCode, sFirstName, sLastName, " +
                        "sClientType, nIPOCategoryCode, sBrokerCode, sSubBrokerCode, sPAN, sAddress1, sCustodianCode, sUCC, sDPId, sDPIdName, sBeneficiaryId, sDPRemark, bODINUser, " +
                        "nPreviousPaymentMode, sPreviousPGRefNo, dPreviousMarginAmt) VALUES (" +
                        "CASE WHEN @p0 = 0 THEN (SELECT IFNULL(MAX(nApplicationNo), 10000000) + 1 FROM tblBids WHERE bExternalApplication = 0) ELSE @p0 END, " +
                        "CASE WHEN @p1 = 2 THEN (SELECT IFNULL(MAX(nRevisionNo), -1) + 1 FROM tblBids WHERE nApplicationNo = @p0) ELSE 0 END, " +
                        "@p2, datetime('now', 'localtime'), @p1, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, " +
                        "@p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, @p35, @p36, @p37, @p38, @p39, @p40, @p41, @p42, " +
                        "@p43, @p44, @p45, @p46, @p47, @p48, @p49, @p50, @p51, @p52, @p53, @p54, @p55, @p56, @p57, @p58, @p59, @p60, @p61, @p62)",
                        ApplicationNo, BidMode, IPOCode, ManualClient ? 1 : 0, ExternalApplication ? 1 : 0, sHdSearch,
                        BidType, PaymentMode, Exchange, BidStatus, Quantity1, Price1 / 100, Discount1, PayableAmt1, Quantity2, Price2 / 100, Discount2, PayableAmt2,
                        Quantity3, Price3 / 100, Discount3, PayableAmt3, TotalBids, BestBid, BestBidAmount / 100, MarginAmount / 100, PayableAmount / 100, BidAmount / 100,
                        ChequeNo, MICRCode, ChequeBranch, ChequeDate == DateTime.MinValue ? null : ChequeDate.ToString("yyyy-MM-dd"),
                        ASBALocationCode, ASBALocationName, ASBABankCode, ASBABankName, ASBABranchName, ASBAAccountNo,
                        PGReferenceNo, BidEnteredByClientId, BidEnteredByGroupId, User.ClientId, User.GroupId, User.WAUserId, User.BranchCode, User.FirstName, User.LastName,
                        User.ClientType, User.IPOCategoryCode, User.BrokerCode, User.SubBrokerCode, User.PAN, User.Address1, User.CustodianCode ?? string.Empty, User.UCC,
                        User.DPId, User.DPIdName, User.BeneficiaryId, User.DPRemark ?? string.Empty, User.ODINUser ? 1 : 0,
                        PreviousPaymentMode, PreviousPGRefNo, PreviousMarginAmt / 100).ExecuteNonQuery();
                    // Reading the row back returns the numbers SQL chose, so the caller learns the
                    // new application and revision numbers from the object.
                    using (SqliteDataReader reader = DataAccess.Command(con, "SELECT nApplicationNo, nRevisionNo FROM tblBids WHERE rowid = last_insert_rowid()").ExecuteReader())
                    {
                        reader.Read();
                        ApplicationNo = Convert.ToInt64(reader["nApplicationNo"]);
                        RevisionNo = Convert.ToInt32(reader["nRevisionNo"]);
                    }
                }
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("The bid could not be saved: " + ex.Message);
            }
            return objResponse;
        }
    }
}
