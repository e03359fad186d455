namespace FT.GenericBL
{
    // Bid mode of the query string BidMode: 1 new, 2 modify, 3 view, 4 offline entry.
    public enum BidMode { New = 1, NewBids = 1, BidOnline = 1, WAUSER = 1, Modify = 2, View = 3, OFFLINE = 4 }

    public enum IPOPaymentMode { PG = 1, Cheque = 2, ASBA = 3 }

    public enum IPOOfferType { IPO = 1, FPO = 2, OFS = 3, Direct = 3 }

    public enum IPOOfferCatg { FavorGoldCardHolders = 3 }

    public enum IPOOfferMasterStatus { FutureOffers = 1 }

    // Product ids of tblClientProducts.
    public enum ProductType { IPO = 1 }
}
