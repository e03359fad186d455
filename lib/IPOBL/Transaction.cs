using System;
using FT.GenericBL;

namespace FT.IPOBL
{
    [Serializable]
    public class Transaction
    {
        private readonly string conString;

        public Transaction(string ipoWebConString)
        {
            conString = ipoWebConString;
            User = new UserDetails(ipoWebConString);
        }

        public enum OfferType { Demat = 3 }

        public UserDetails User { get; set; }
        public string IPOCode { get; set; }
        public int BidMode { get; set; }
        public bool ManualClient { get; set; }
        public string sHdSearch { get; set; }
        public long ApplicationNo { get; set; }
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
        public int RevisionNo { get; set; }

        public static GenericResponse GetClientTypeforIPO(string ipoWebConString, string ipoCode) { throw new NotImplementedException(); }

        public GenericResponse GetTransactionDetails(string applicationNo, string ipoCode, string omConString, string pgwDbConString) { throw new NotImplementedException(); }
    }
}
