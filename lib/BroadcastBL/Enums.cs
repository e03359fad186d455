/*
 * Numeric codes for offer type, payment mode, exchange, bid action and investor category; the
 * exchange codes skip 2.
 */
namespace FT.BroadcastBL
{
    public enum OfferType { IPO = 1, FPO = 2, OFS = 3 }

    public enum TransactionPaymentMode { PG = 1, CHEQUE = 2, ASBA = 3 }

    public enum Exchange { NSE = 1, BSE = 3 }

    public enum BidTypes { IN_BOOK = 1, BID_UPDATE = 2, BID_CANCELLATION = 3 }

    public enum CategoryCode { INDIVIDUAL = 1, NII = 2, QIB = 3, EMPLOYEE = 4 }
}
