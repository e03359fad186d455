using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BidEntry.Tests
{
    // Jobs J13 (a bid on the offer for sale GAMMAOFS, OfferType 3) and J14 (the payment section).
    [Collection("Site")]
    public class OfferForSaleAndPaymentTests
    {
        const string NewGamma = "/IPO/frmBidTransactionNew.aspx?IPOCode=GAMMAOFS&BidMode=1&Revision=&OfferType=3";
        const string NewAlpha = "/IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=1&Revision=&OfferType=1";
        readonly SiteFixture site;
        public OfferForSaleAndPaymentTests(SiteFixture site) { this.site = site; }

        Browser SignedIn(string userId, string url)
        {
            Browser b = site.NewBrowser();
            b.SignIn(userId);
            return b.Get(url);
        }

        static string[] Options(Browser b, string id) { return b.Find(id).SelectNodes("option").Select(o => o.GetAttributeValue("value", "")).ToArray(); }
        static string Ucc(Browser b) { return b.Value("lblUCC").Trim(); }

        // J13: the client C1001 (NSE and BSE UCCs) bids on the offer for sale: one category
        // (NonCustodian), one bid row, no cheque; BSE shows his BSE UCC; the saved bid keeps BSE and
        // reopens in modify mode on BSE. On a tick of 0.05, 256.10 is a multiple of it.
        [Fact]
        public void OfferForSaleBidKeepsTheChosenExchange()
        {
            site.Scalar("UPDATE tblIPOMaster SET dTickSize = 0.05 WHERE sIPOCode = 'GAMMAOFS'");
            Browser b;
            try { b = SignedIn("C1001", NewGamma); }
            finally { site.Scalar("UPDATE tblIPOMaster SET dTickSize = 1 WHERE sIPOCode = 'GAMMAOFS'"); }
            Assert.Equal(new[] { "99" }, Options(b, "ddlIPOCategory"));
            Assert.Contains("display:none", b.Find("tblBidTypes").GetAttributeValue("style", ""));
            Assert.Contains("display:none", b.Find("trBid2").GetAttributeValue("style", ""));
            Assert.True(b.Disabled("rblPaymentMode_1"));
            Assert.Equal(new[] { "1", "3" }, Options(b, "ddlExchange"));
            Assert.Equal("NC1001", Ucc(b));
            b.Post("ddlExchange", "ddlExchange", "3");
            Assert.Equal("BC1001", Ucc(b));
            Assert.Equal("", b.Messages());
            b.Post("btnBid", "txtQty1", "50", "txtPrice1", "256.10", "rblPaymentMode", "3", "ddlASBABank", "HDFC", "ddlASBALocation", "HDFC01",
                "txtASBABranchName", "Fort", "chkAgree", "on");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx?Revision=&OfferType=3", b.Location);
            string appNo = Regex.Match(b.Follow().Post("btnConfirm").Html, @"Application no (\d+)").Groups[1].Value;
            Assert.Equal("3|BC1001", site.Scalar("SELECT nExchange || '|' || sUCC FROM tblBids WHERE nApplicationNo = " + long.Parse(appNo)));
            b.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=GAMMAOFS&BidMode=2&Revision=0&ApplicationNo=" + appNo + "&OfferType=3&BidStatus=P");
            Assert.Equal("3", b.Value("ddlExchange"));
            Assert.Equal("BC1001", Ucc(b));
        }

        // BindUCC and ValidateClientType: the exchanges are those the client has a UCC for; an NRI
        // client (no BSE code for his type) who changes to BSE is refused and Bid is shut.
        [Fact]
        public void ExchangesFollowTheClientsUccsAndClientType()
        {
            Browser b = SignedIn("ADMIN", NewGamma).Go("C1002");
            Assert.Equal(new[] { "1" }, Options(b, "ddlExchange"));
            Assert.Equal("NC1002", Ucc(b));
            b = SignedIn("ADMIN", NewGamma).Go("C1007");
            Assert.Equal(new[] { "3" }, Options(b, "ddlExchange"));
            Assert.Equal("BC1007", Ucc(b));
            b = SignedIn("ADMIN", NewGamma).Go("C1006");
            Assert.Equal("", b.Messages());
            Assert.Equal("NRI", b.Value("ddlClientType"));
            Assert.False(b.Disabled("btnBid"));
            b.Post("ddlExchange", "ddlExchange", "3");
            Assert.Equal("BC1006", Ucc(b));
            Assert.Equal("Selected Client Type is not Mapped with this Exchange, so Bid Entry is not allowed", b.Messages());
            Assert.True(b.Disabled("btnBid"));
        }

        // J14: the client C1001 gets his first bank account as the default ASBA bank, cannot choose
        // cheque, refreshes his available amount from the database, and opens the payment gateway,
        // whose stand-in shows what it was sent and that nothing was paid.
        [Fact]
        public void ClientPaymentDefaultsRefreshAndGateway()
        {
            Browser b = SignedIn("C1001", NewAlpha);
            Assert.Equal("HDFC", b.Value("ddlASBABank"));
            Assert.Equal("HDFC01", b.Value("ddlASBALocation"));
            Assert.Equal("50100012345678", b.Value("txtASBAAccountNo"));
            Assert.True(b.Disabled("rblPaymentMode_1"));
            Assert.Null(b.Doc.GetElementbyId("trMICR"));
            Assert.Equal("250000.00", b.Value("lblAvailAmt"));
            site.Scalar("UPDATE tblClients SET dIPOBalance = 12345.5 WHERE sClientId = 'C1001'");
            try { Assert.Equal("12345.50", b.Post("btRefresh").Value("lblAvailAmt")); }
            finally { site.Scalar("UPDATE tblClients SET dIPOBalance = 250000 WHERE sClientId = 'C1001'"); }

            b.Post("lnkPG");
            Assert.Equal("Click on the refresh button to check the exact balance once the PG transaction is done", b.Value("lblIPOAvailAmtMsg"));
            Match open = Regex.Match(b.Html, @"window\.open\('([^']*)'\)");
            Assert.Matches(@"^\.\./PaymentGateway/SendDataPG\.aspx\?UserID=C1001&UserCode=C1001&GroupID=HO&Product=NetNet&Key=[0-9a-f]{32}" +
                "&OCTokenID=OCT-C1001&DealerCode=C1001&GroupCode=HO&ManagerID=127.0.0.1$", open.Groups[1].Value);
            b.Get(open.Groups[1].Value);
            Assert.Equal(HttpStatusCode.OK, b.Status);
            Assert.Contains("<th align=\"left\">OCTokenID</th><td>OCT-C1001</td>", b.Html);
            Assert.Contains("Nothing was paid.", b.Html);
        }

        // ValidatePaymentDetails for the back office (Go with C1001): cheque needs its number, date
        // and bank; an ASBA bank fills its locations; ASBA needs bank and location; branch and
        // account with other characters are refused, and no later check runs (I Agree).
        [Fact]
        public void BackOfficeChequeAndAsbaDetailsAreChecked()
        {
            Browser b = SignedIn("ADMIN", NewAlpha).Go("C1001");
            Assert.NotNull(b.Doc.GetElementbyId("trMICR"));
            Assert.False(b.Disabled("rblPaymentMode_1"));
            string[] bid = { "txtQty1", "2", "txtPrice1", "105", "chkAgree", "on" };
            b.Post("btnBid", bid.Concat(new[] { "rblPaymentMode", "2" }).ToArray());
            Assert.Equal("Please enter Cheque No | Please enter Cheque Date | Please select cheque drawn bank", b.Messages());

            b.Post("ddlASBABank", "ddlASBABank", "ICICI");
            Assert.Equal(new[] { "-1", "ICICI02", "ICICI01" }, Options(b, "ddlASBALocation"));
            b.Post("ddlASBABank", "ddlASBABank", "-1");
            b.Post("btnBid", bid.Concat(new[] { "rblPaymentMode", "3" }).ToArray());
            Assert.Equal("Please select ASBA Location | Please enter ASBA Bank", b.Messages());

            b.Post("ddlASBABank", "ddlASBABank", "SBI");
            b.Post("btnBid", bid.Concat(new[] { "rblPaymentMode", "3", "ddlASBALocation", "SBI01", "txtASBABranchName", "Camp #2", "txtASBAAccountNo", "3001-2345", "chkAgree", null }).ToArray());
            Assert.Equal("Branch Name contains invalid characters | Account Number contains invalid characters", b.Messages());
        }
    }
}
