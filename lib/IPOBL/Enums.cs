/*
 * Numeric codes of the IPO business layer for exchanges, offer and bid types, payment modes and
 * categories. Categories 1 to 4 recur in three enums with the same values; these match the
 * nAppCategoryCode cases in IPO.GetIPOBrokerSpecificDetails.
 */
namespace FT.IPOBL
{
    public static class IPOConstants
    {
        public enum Exchange { NSECM = 1, BSECM = 3 }
        public enum IPOType { BookBuilding = 1, Fixed = 2 }
    }

    public enum BidModeValue { New = 1, Revision = 2 }

    public enum BidNumber { First = 1, Second = 2, Third = 3 }

    /// <summary>
    /// PaymentMode is tested against these values in the bid summary page.
    /// </summary>
    public enum PaymentModeValue { PG = 1, Cheque = 2, ASBA = 3 }

    public enum IPOCategory { Retail = 1, NIB = 2, QIB = 3, Employee = 4 }

    public enum OfferType { IPO = 1, FPO = 2, OpenOffer = 3 }

    public enum IPOAppCategory { Retail = 1, NIB = 2, QIB = 3, Employee = 4 }

    public enum ENUM_BID_MODE { Multiple_Applications = 1 }

    public enum ENUM_OFFER_TYPE { Offer_For_Sale = 3 }

    public enum SEGMENTS { RETAIL = 1, NONINSTIBUTION_HNI = 2, QUALIFIEDINSTIBUTION = 3, EMPLOYEES = 4 }

    // Modify flags of an offer's category (nModifyQtyFlag, nModifyPriceFlag).
    public enum ModificationStatus { None = 0, Price_Only = 1, Qty_Only = 2 }
}
