using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BidEntry.Tests
{
    // Jobs J2-J7 of a client (C1001) entering a new bid: bid rows, bid type, category, calculator,
    // Bid with its messages, the summary with Confirm and Modify.
    [Collection("Site")]
    public class NewBidJobTests
    {
        readonly SiteFixture site;
        public NewBidJobTests(SiteFixture site) { this.site = site; }

        Browser NewBid(string ipoCode = "ALPHAIPO")
        {
            Browser b = site.NewBrowser();
            b.SignIn("C1001");
            b.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=" + ipoCode + "&BidMode=1&Revision=&OfferType=1");
            Assert.Equal(HttpStatusCode.OK, b.Status);
            return b;
        }

        // Types the lots and the price of a row, each posting back as the browser does on change.
        static void Row(Browser b, int row, string lots, string price)
        {
            b.Post("txtQty" + row, "txtQty" + row, lots);
            b.Post("txtPrice" + row, "txtPrice" + row, price);
        }

        // The validation summary.
        static string Summary(Browser b) { return Regex.Replace(System.Web.HttpUtility.HtmlDecode(b.Find("vsTransaction").InnerText), @"\s+", " ").Trim(); }

        // J2: market lot 10, 5 lots at 100 with the retail 5 % discount: 50 shares, 5000.00, payable
        // 4750.00; the margin (100 % less the discount) and the payable amount follow the best row.
        [Fact]
        public void BidRowsFillSharesAmountsPayableAndMargin()
        {
            Browser b = NewBid();
            Row(b, 1, "5", "100");
            Assert.Equal(new[] { "50", "5000.00", "4750.00", "4750", "5000.00", "4750.00" },
                new[] { "txtQuantity1", "txtAmt1", "txtPayableAmt1", "lblMarginPay", "lblBestBidAmt", "lblPayableAmt" }.Select(b.Value));
            Row(b, 2, "7", "102");
            Assert.Equal(new[] { "70", "7140.00", "6783.00", "6783", "7140.00", "6783.00" },
                new[] { "txtQuantity2", "txtAmt2", "txtPayableAmt2", "lblMarginPay", "lblBestBidAmt", "lblPayableAmt" }.Select(b.Value));
        }

        // J3: cut-off puts the cap price in row 1 and locks rows 2-3, partial the partial price,
        // normal reopens them; NIB allows neither cut-off nor partial.
        [Fact]
        public void BidTypeSetsRowOnePriceAndLocksTheOtherRows()
        {
            Browser b = NewBid();
            Row(b, 2, "3", "104");
            b.Post("rblBidType_1", "rblBidType", "2");
            Assert.Equal("110.00", b.Value("txtPrice1"));
            Assert.Equal("", b.Value("txtQty2"));
            Assert.True(b.Disabled("txtPrice1") && b.Disabled("txtQty2") && b.Disabled("txtPrice3"));
            b.Post("rblBidType_2", "rblBidType", "3");
            Assert.Equal("105.00", b.Value("txtPrice1"));
            b.Post("rblBidType_0", "rblBidType", "1");
            Assert.False(b.Disabled("txtPrice1") || b.Disabled("txtQty2") || b.Disabled("txtPrice3"));
            b.Post("ddlIPOCategory", "ddlIPOCategory", "2");
            Assert.Equal(new[] { false, true, true }, new[] { "rblBidType_0", "rblBidType_1", "rblBidType_2" }.Select(b.Disabled));
        }

        // J3: the fixed-price offer BETAFIX keeps one row at its floor price, with no bid type to
        // choose, also after a change of category and of the lots.
        [Fact]
        public void FixedPriceOfferKeepsOneRowAtTheFloorPrice()
        {
            Browser b = NewBid("BETAFIX");
            Assert.True(b.Disabled("rblBidType_1") && b.Disabled("rblBidType_2"));
            b.Post("ddlIPOCategory", "ddlIPOCategory", "2");
            b.Post("txtQty1", "txtQty1", "41");
            Assert.Equal(new[] { "50.00", "4100", "205000.00", "" }, new[] { "txtPrice1", "txtQuantity1", "txtAmt1", "txtQty2" }.Select(b.Value));
            Assert.True(b.Disabled("txtPrice1") && b.Disabled("txtQty2") && b.Disabled("txtQty3"));
        }

        // J4: NIB rebinds the client types (default CO) and keeps the client's own IND, clears the
        // rows and totals, shows its partial price and refills the calculator at the cap: 200000 /
        // 1100 = 181 whole lots.
        [Fact]
        public void CategoryChangeRebindsClientTypesAndClearsTheRows()
        {
            Browser b = NewBid();
            Row(b, 1, "5", "100");
            b.Post("ddlIPOCategory", "ddlIPOCategory", "2");
            Assert.Equal("IND", b.Value("ddlClientType"));
            Assert.Equal(new[] { "CO", "HUF", "IND", "NRI" }, b.Doc.GetElementbyId("ddlClientType").SelectNodes("option").Select(o => o.GetAttributeValue("value", "")));
            Assert.Equal(new[] { "", "", "", "", "", "" }, new[] { "txtQty1", "txtQuantity1", "txtAmt1", "txtPayableAmt1", "lblMarginPay", "lblPayableAmt" }.Select(b.Value));
            Assert.Equal(new[] { "100.00", "110.00", "0.00", "110", "199100", "181 Lots", "1810 Qty" },
                new[] { "lblFloorPrice", "lblCapPrice", "lblPartial", "txtCalcPrice", "txtInvstAmt", "lblResutLots", "lblResutQty" }.Select(b.Value));
        }

        // J5: 10000 at 110 less 5 % is 9.57 lots of 1045: 9 lots, 90 shares, 9405; a price under
        // the floor, over the cap or off the tick leaves the lots empty. On a tick of 0.05 a price
        // with paise counts, the amount rewritten with paise is read again, and 6175 at 100 (950 a
        // lot) is 6.5 lots: 6.
        [Fact]
        public void CalculatorGivesWholeLotsOnlyForAPriceInTheBand()
        {
            Browser b = NewBid();
            b.Post("txtInvstAmt", "txtInvstAmt", "10000");
            Assert.Equal(new[] { "9 Lots", "90 Qty", "9405" }, new[] { "lblResutLots", "lblResutQty", "txtInvstAmt" }.Select(b.Value));
            foreach (string price in new[] { "99", "111", "104.5" })
            {
                b.Post("txtCalcPrice", "txtCalcPrice", price);
                Assert.Equal(new[] { "", "" }, new[] { "lblResutLots", "lblResutQty" }.Select(b.Value));
            }
            site.Scalar("UPDATE tblIPOMaster SET dTickSize = 0.05 WHERE sIPOCode = 'ALPHAIPO'");
            try { b = NewBid(); }
            finally { site.Scalar("UPDATE tblIPOMaster SET dTickSize = 1 WHERE sIPOCode = 'ALPHAIPO'"); }
            b.Post("txtCalcPrice", "txtCalcPrice", "104.55", "txtInvstAmt", "10000");
            Assert.Equal(new[] { "10 Lots", "100 Qty", "9932.25" }, new[] { "lblResutLots", "lblResutQty", "txtInvstAmt" }.Select(b.Value));
            b.Post("txtCalcPrice", "txtCalcPrice", "100");
            Assert.Equal(new[] { "10 Lots", "100 Qty", "9500" }, new[] { "lblResutLots", "lblResutQty", "txtInvstAmt" }.Select(b.Value));
            b.Post("txtInvstAmt", "txtInvstAmt", "6175");
            Assert.Equal(new[] { "6 Lots", "60 Qty", "5700" }, new[] { "lblResutLots", "lblResutQty", "txtInvstAmt" }.Select(b.Value));
        }

        // J6: a good bid goes to the summary, Confirm saves it as a new application (amounts in
        // rupees) that opens again in modify mode.
        [Fact]
        public void BidGoesToTheSummaryAndConfirmSavesIt()
        {
            Browser b = NewBid();
            Row(b, 1, "5", "100");
            Row(b, 2, "3", "110");
            b.Post("btnBid", "chkAgree", "on");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx?Revision=&OfferType=1", b.Location);
            b.Follow();
            Assert.Contains("Quantity 50, price 100.00, amount 5000.00", b.Html);
            Assert.Contains("Quantity 30, price 110.00, amount 3300.00", b.Html);
            Assert.Contains("4750.00", b.Html);
            b.Post("btnConfirm");
            Match saved = Regex.Match(b.Html, @"The bid is saved\. Application no (\d+), revision 0\.");
            Assert.True(saved.Success, b.Html);
            string appNo = saved.Groups[1].Value;
            DataTable bids = site.Rows("SELECT sClientId, nIPOCategoryCode, sClientType, nBidType, nPaymentMode, nTotalBids, nQuantity1, dPrice1, dPayableAmt1, " +
                "nQuantity2, dPrice2, dPayableAmt2, dBestBidAmount, dMarginAmount, dPayableAmount, sBidStatus FROM tblBids WHERE nApplicationNo = @p0", long.Parse(appNo));
            Assert.True(bids.Rows.Count > 0);
            Assert.Equal("C1001|1|IND|1|1|2|50|100|4750|30|110|3135|5000|4750|4750|P",
                string.Join("|", bids.Rows[0].ItemArray.Select(v => v.ToString())));
            b.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=2&Revision=0&ApplicationNo=" + appNo + "&OfferType=1&BidStatus=P");
            Assert.Equal(new[] { "5", "100", "4750.00", "3", "110" }, new[] { "txtQty1", "txtPrice1", "txtPayableAmt1", "txtQty2", "txtPrice2" }.Select(b.Value));
        }

        // J6: cvTransaction_ServerValidate and ValidateBidDetails: each bad bid stays on the page
        // with its message (the cheque messages of the back office are in OfferForSaleAndPaymentTests).
        [Fact]
        public void BadBidsStayWithTheirMessages()
        {
            Browser b = NewBid();
            b.Post("btnBid", "chkAgree", "on");
            Assert.Equal(HttpStatusCode.OK, b.Status);
            Assert.Contains("Please enter No. of Lots for Bid 1", Summary(b));
            Row(b, 1, "5", "99");
            b.Post("btnBid", "chkAgree", "on");
            Assert.Equal("Price 1(Rs.) Per share should be greater than or equal to 100", b.Messages());
            b.Post("txtPrice1", "txtPrice1", "100.5");
            b.Post("btnBid", "chkAgree", "on");
            Assert.Equal("Price 1(Rs.) should be in mulitiples of Tick size 1", b.Messages());
            b.Post("txtPrice1", "txtPrice1", "100");
            b.Post("btnBid", "chkAgree", null);
            Assert.Equal("Click on I Agree to accept the terms and conditions before placing the bid", b.Messages());
            // Cut-off is disabled for NIB; posted anyway, the server refuses it.
            b.Post("ddlIPOCategory", "ddlIPOCategory", "2");
            Row(b, 1, "2000", "105");
            b.Post("btnBid", "chkAgree", "on", "rblBidType", "2");
            Assert.Equal("Cut-Off is allowed only for Retail/EMP client", b.Messages());
            Assert.Equal(HttpStatusCode.OK, b.Status);

            b = NewBid("EPSILONIPO");
            Row(b, 1, "2", "200");
            b.Post("btnBid", "chkAgree", "on");
            Assert.Equal("Min Lot for Bid is 3", b.Messages());
        }

        // J7: Modify on the summary returns with Confirm=Y and the form rebuilt from the session:
        // category, client type, rows (bid 2 paying 5 % off its own price), ASBA bank and location.
        [Fact]
        public void ModifyOnTheSummaryRebuildsTheBid()
        {
            Browser b = NewBid();
            b.Post("txtQty1", "txtQty1", "5", "ddlClientType", "HUF");
            b.Post("txtPrice1", "txtPrice1", "110");
            Row(b, 2, "3", "100");
            b.Post("ddlASBABank", "rblPaymentMode", "3", "ddlASBABank", "SBI");
            b.Post("btnBid", "chkAgree", "on", "ddlASBALocation", "SBI01", "txtASBABranchName", "Camp", "txtASBAAccountNo", "30012345678");
            b.Follow();
            Assert.Contains("State Bank of India", b.Html);
            b.Post("btnModify");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=1&Revision=&OfferType=1&Confirm=Y", b.Location);
            b.Follow();
            Assert.Equal(new[] { "1", "HUF", "1", "5", "110", "50", "5500", "5225.00", "3", "100", "2850", "5225.00", "3", "SBI", "SBI01", "Camp" },
                new[] { "ddlIPOCategory", "ddlClientType", "rblBidType", "txtQty1", "txtPrice1", "txtQuantity1", "txtAmt1", "txtPayableAmt1", "txtQty2", "txtPrice2",
                    "txtPayableAmt2", "lblMarginPay", "rblPaymentMode", "ddlASBABank", "ddlASBALocation", "txtASBABranchName" }.Select(b.Value));
        }
    }
}
