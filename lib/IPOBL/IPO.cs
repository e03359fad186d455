/*
 * Loads one offer's details from the IPOWEB database into the properties of an IPO object.
 * GetIPOCommonDetails fills the offer-wide fields and the exchange table, while
 * GetIPOBrokerSpecificDetails fills the per-category fields of IPODetails. They write separate
 * properties, so they can be called in either order on the same object. Each returns a
 * GenericResponse holding the raw tables, a status and messages, and catches the exceptions raised
 * inside it. The static IsIPOExpired compares a given end time with the database's local clock.
 */
using System;
using System.Data;
using FT.GenericBL;

namespace FT.IPOBL
{
    public class IPO
    {
        /// <summary>
        /// Set once at construction; every query of this object runs against this connection
        /// string.
        /// </summary>
        private readonly string conString;

        public IPO(string ipoWebConString)
        {
            conString = ipoWebConString;
            // IPODetails is created only here and never replaced. A later
            // GetIPOBrokerSpecificDetails call therefore overwrites only the categories it finds,
            // and fields of any category missing from that offer keep their earlier values.
            IPODetails = new IPODetails();
        }

        public IPODetails IPODetails { get; private set; }
        /// <summary>
        /// This and the offer-wide properties below stay null or 0 until GetIPOCommonDetails
        /// succeeds.
        /// </summary>
        public string IPOName { get; private set; }
        /// <summary>
        /// Holds Tables[1] of GetIPOCommonDetails, with nExchangeID and sExchangeCode columns
        /// ordered by id.
        /// </summary>
        public DataTable Exchange { get; private set; }
        public int IPOType { get; private set; }
        public int RegistrarId { get; private set; }
        public string RatingAgency { get; private set; }
        public string IPORating { get; private set; }
        public double FaceValue { get; private set; }
        public double TickSize { get; private set; }
        public int MarketLotQty { get; private set; }
        public int MinLotQty { get; private set; }

        // Fills IPODetails from the offer's rows of tblIPOCategory, one set of fields a category.
        public GenericResponse GetIPOBrokerSpecificDetails(string ipoCode)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // SELECT * is used so that each case below can read its columns by name from the
                // same row shape.
                objResponse.ResponseDataset = DataAccess.GetDataSet(conString, "SELECT * FROM tblIPOCategory WHERE sIPOCode = @p0", ipoCode);
                DataTable dtCategories = objResponse.ResponseDataset.Tables[0];
                IPODetails d = IPODetails;
                // Each row belongs to one category; if two rows share a code, the later row's
                // values win.
                foreach (DataRow row in dtCategories.Rows)
                {
                    // The category code selects the block of fields to fill: 1 retail, 2 NIB, 3
                    // QIB, 4 employee and 99 non-custodial. Any other code matches no case and is
                    // skipped without a message.
                    switch (DbValue.Int(row, "nAppCategoryCode"))
                    {
                        // The retail block reads a maximum amount (dMaxAmount) and no minimum.
                        case 1:
                            d.MinRetailMarginFlag = DbValue.Str(row, "sMarginFlag");
                            d.MinRetailMargin = DbValue.Dbl(row, "dMargin");
                            d.DiscountRetFlag = DbValue.Str(row, "sDiscountFlag");
                            d.RetailDiscount = DbValue.Dbl(row, "dDiscount");
                            d.MaxRetailAmount = DbValue.Dbl(row, "dMaxAmount");
                            d.RetailMaxBidQty = DbValue.Int(row, "nMaxBidQty");
                            d.RetPartialPrice = DbValue.Dbl(row, "dPartialPrice");
                            d.RetFloorPrice = DbValue.Dbl(row, "dFloorPrice");
                            d.RetCapPrice = DbValue.Dbl(row, "dCapPrice");
                            d.RetStartDate = DbValue.Date(row, "dtStartDate");
                            d.RetEndDate = DbValue.Date(row, "dtEndDate");
                            d.RETManual = DbValue.Bool(row, "bManual");
                            d.RETCutOff = DbValue.Bool(row, "bCutOff");
                            d.RETPartial = DbValue.Bool(row, "bPartial");
                            d.RetModifyFlag = DbValue.Int(row, "nModifyFlag");
                            d.RetModifyQtyFlag = DbValue.Int(row, "nModifyQtyFlag");
                            d.RetModifyPriceFlag = DbValue.Int(row, "nModifyPriceFlag");
                            break;
                        // Unlike retail, the NIB block reads a minimum amount (dMinAmount) and no
                        // maximum.
                        case 2:
                            d.MinNIBMarginFlag = DbValue.Str(row, "sMarginFlag");
                            d.MinNIBMargin = DbValue.Dbl(row, "dMargin");
                            d.DiscountNIBFlag = DbValue.Str(row, "sDiscountFlag");
                            d.NIBDiscount = DbValue.Dbl(row, "dDiscount");
                            d.MinNIBAmount = DbValue.Dbl(row, "dMinAmount");
                            d.NIBMaxBidQty = DbValue.Int(row, "nMaxBidQty");
                            d.NIBPartialPrice = DbValue.Dbl(row, "dPartialPrice");
                            d.NIBFloorPrice = DbValue.Dbl(row, "dFloorPrice");
                            d.NIBCapPrice = DbValue.Dbl(row, "dCapPrice");
                            d.NIBStartDate = DbValue.Date(row, "dtStartDate");
                            d.NIBEndDate = DbValue.Date(row, "dtEndDate");
                            d.NIBManual = DbValue.Bool(row, "bManual");
                            d.NIBCutOff = DbValue.Bool(row, "bCutOff");
                            d.NIBPartial = DbValue.Bool(row, "bPartial");
                            d.NIBModifyFlag = DbValue.Int(row, "nModifyFlag");
                            d.NIBModifyQtyFlag = DbValue.Int(row, "nModifyQtyFlag");
                            d.NIBModifyPriceFlag = DbValue.Int(row, "nModifyPriceFlag");
                            break;
                        // The QIB block has the same shape as NIB, with a minimum amount and no
                        // maximum.
                        case 3:
                            d.MinQIBMarginFlag = DbValue.Str(row, "sMarginFlag");
                            d.MinQIBMargin = DbValue.Dbl(row, "dMargin");
                            d.DiscountQIBFlag = DbValue.Str(row, "sDiscountFlag");
                            d.QIBDiscount = DbValue.Dbl(row, "dDiscount");
                            d.MinQIBAmount = DbValue.Dbl(row, "dMinAmount");
                            d.QIBMaxBidQty = DbValue.Int(row, "nMaxBidQty");
                            d.QIBPartialPrice = DbValue.Dbl(row, "dPartialPrice");
                            d.QIBFloorPrice = DbValue.Dbl(row, "dFloorPrice");
                            d.QIBCapPrice = DbValue.Dbl(row, "dCapPrice");
                            d.QIBStartDate = DbValue.Date(row, "dtStartDate");
                            d.QIBEndDate = DbValue.Date(row, "dtEndDate");
                            d.QIBManual = DbValue.Bool(row, "bManual");
                            d.QIBCutOff = DbValue.Bool(row, "bCutOff");
                            d.QIBPartial = DbValue.Bool(row, "bPartial");
                            d.QIBModifyFlag = DbValue.Int(row, "nModifyFlag");
                            d.QIBModifyQtyFlag = DbValue.Int(row, "nModifyQtyFlag");
                            d.QIBModifyPriceFlag = DbValue.Int(row, "nModifyPriceFlag");
                            break;
                        // The employee block has the same shape as retail, with a maximum amount
                        // and no minimum.
                        case 4:
                            d.MinEMPMarginFlag = DbValue.Str(row, "sMarginFlag");
                            d.MinEMPMargin = DbValue.Dbl(row, "dMargin");
                            d.DiscountEMPFlag = DbValue.Str(row, "sDiscountFlag");
                            d.EMPDiscount = DbValue.Dbl(row, "dDiscount");
                            d.MaxEMPAmount = DbValue.Dbl(row, "dMaxAmount");
                            d.EMPMaxBidQty = DbValue.Int(row, "nMaxBidQty");
                            d.EMPPartialPrice = DbValue.Dbl(row, "dPartialPrice");
                            d.EmpFloorPrice = DbValue.Dbl(row, "dFloorPrice");
                            d.EmpCapPrice = DbValue.Dbl(row, "dCapPrice");
                            d.EMPStartDate = DbValue.Date(row, "dtStartDate");
                            d.EMPEndDate = DbValue.Date(row, "dtEndDate");
                            d.EMPManual = DbValue.Bool(row, "bManual");
                            d.EMPCutOff = DbValue.Bool(row, "bCutOff");
                            d.EMPPartial = DbValue.Bool(row, "bPartial");
                            d.EMPModifyFlag = DbValue.Int(row, "nModifyFlag");
                            d.EMPModifyQtyFlag = DbValue.Int(row, "nModifyQtyFlag");
                            d.EMPModifyPriceFlag = DbValue.Int(row, "nModifyPriceFlag");
                            break;
                        // The non-custodial block reads both the minimum and maximum amounts and
                        // the four disclosure flags, but no discount value and no partial price.
                        case 99:
                            d.MinNonCustMarginFlag = DbValue.Str(row, "sMarginFlag");
                            d.MinNonCustMargin = DbValue.Dbl(row, "dMargin");
                            d.DiscountNonCustFlag = DbValue.Str(row, "sDiscountFlag");
                            d.MaxNonCustAmount = DbValue.Dbl(row, "dMaxAmount");
                            d.MinNonCustAmount = DbValue.Dbl(row, "dMinAmount");
                            d.NonCustDisclosedMaxAmtFlag = DbValue.Int(row, "nDisclosedMaxAmtFlag");
                            d.NonCustDisclosedMinAmtFlag = DbValue.Int(row, "nDisclosedMinAmtFlag");
                            d.NonCustDisclosedFloorFlag = DbValue.Int(row, "nDisclosedFloorFlag");
                            d.NonCustDisclosedCapFlag = DbValue.Int(row, "nDisclosedCapFlag");
                            d.NonCustMaxBidQty = DbValue.Int(row, "nMaxBidQty");
                            d.NonCustFloorPrice = DbValue.Dbl(row, "dFloorPrice");
                            d.NonCustCapPrice = DbValue.Dbl(row, "dCapPrice");
                            d.NonCustStartDate = DbValue.Date(row, "dtStartDate");
                            d.NonCustEndDate = DbValue.Date(row, "dtEndDate");
                            d.NonCustManual = DbValue.Bool(row, "bManual");
                            d.NonCustCutOff = DbValue.Bool(row, "bCutOff");
                            d.NonCustPartial = DbValue.Bool(row, "bPartial");
                            d.NonCustModifyFlag = DbValue.Int(row, "nModifyFlag");
                            d.NonCustModifyQtyFlag = DbValue.Int(row, "nModifyQtyFlag");
                            d.NonCustModifyPriceFlag = DbValue.Int(row, "nModifyPriceFlag");
                            break;
                    }
                }
                // The status is true whenever the offer has at least one category row, even if
                // none of the rows matched a case above.
                objResponse.ResponseStatus = dtCategories.Rows.Count > 0;
                if (!objResponse.ResponseStatus)
                    objResponse.Messages.Add("Offer " + ipoCode + " has no categories.");
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                // ResponseDataset may already be set here, and IPODetails may be partly filled
                // from the rows read before the error.
                objResponse.Messages.Add("Category details of offer " + ipoCode + " could not be read: " + ex.Message);
            }
            return objResponse;
        }

        // Fills the offer's name, type, registrar, rating, prices and lots from tblIPOMaster and
        // Exchange (nExchangeID, sExchangeCode) from tblIPOExchange.
        public GenericResponse GetIPOCommonDetails(string ipoCode)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // The two statements share @p0. Tables[0] holds the offer row and Tables[1] its
                // exchanges.
                objResponse.ResponseDataset = DataAccess.GetDataSet(conString,
                    "SELECT * FROM tblIPOMaster WHERE sIPOCode = @p0; " +
                    "SELECT nExchangeID, sExchangeCode FROM tblIPOExchange WHERE sIPOCode = @p0 ORDER BY nExchangeID", ipoCode);
                DataTable dtOffer = objResponse.ResponseDataset.Tables[0];
                // For an unknown offer, the method returns before touching any property, so values
                // from an earlier call remain.
                if (dtOffer.Rows.Count == 0)
                {
                    objResponse.ResponseStatus = false;
                    objResponse.Messages.Add("Offer " + ipoCode + " does not exist.");
                    return objResponse;
                }
                // Only the first row is read.
                DataRow row = dtOffer.Rows[0];
                IPOName = DbValue.Str(row, "sIPOName");
                IPOType = DbValue.Int(row, "nIPOType");
                RegistrarId = DbValue.Int(row, "nRegistrarID");
                RatingAgency = DbValue.Str(row, "sRatingAgency");
                IPORating = DbValue.Str(row, "sIPORating");
                FaceValue = DbValue.Dbl(row, "dFaceValue");
                TickSize = DbValue.Dbl(row, "dTickSize");
                MarketLotQty = DbValue.Int(row, "nMarketLotQty");
                MinLotQty = DbValue.Int(row, "nMinLotQty");
                // Exchange is set last. If any read above throws, the properties set so far stay,
                // Exchange keeps its old value, and the catch reports the failure.
                Exchange = objResponse.ResponseDataset.Tables[1];
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("Details of offer " + ipoCode + " could not be read: " + ex.Message);
            }
            return objResponse;
        }

        // ResponseStatus true when the given "yyyy-MM-dd HH:mm" has passed (by the database's clock).
        public static GenericResponse IsIPOExpired(string ipoWebConString, string endDateTime)
        {
            GenericResponse objResponse = new GenericResponse();
            try
            {
                // datetime('now', 'localtime') is the current time in the database process's local
                // zone, while the given text is taken as it stands. The comparison yields 1 or 0.
                // Text that datetime() cannot parse yields NULL, which fails to convert to int, so
                // the catch below reports it.
                objResponse.ResponseStatus = Convert.ToInt32(DataAccess.GetValue(ipoWebConString,
                    "SELECT datetime('now', 'localtime') > datetime(@p0)", endDateTime)) == 1;
            }
            catch (Exception ex)
            {
                // A failed check also reads as "not expired", so callers must read Messages to
                // tell a failure from a live offer.
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add("The end of the offer could not be checked: " + ex.Message);
            }
            return objResponse;
        }
    }
}
