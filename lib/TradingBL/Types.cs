/*
 * Numbers the IPO bidder categories and the bid payment modes, from one.
 */
namespace FT.TradingBL
{
    public static class Types
    {
        public enum IPOCategoryType { Retail = 1, NIB = 2, QIB = 3, EMP = 4 }
        public enum IPOPaymentMode { PG = 1, Cheque = 2, ASBA = 3 }
    }
}
