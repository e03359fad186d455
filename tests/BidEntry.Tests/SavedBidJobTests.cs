using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using Xunit;

namespace BidEntry.Tests
{
    // Saved bids opened from the transaction book: modify (J8), view (J9), Back and Clear (J15), PIR (J16).
    [Collection("Site")]
    public class SavedBidJobTests
    {
        readonly SiteFixture site;
        public SavedBidJobTests(SiteFixture site) { this.site = site; }

        // Follows the transaction book's Modify (BidMode 2) or View (BidMode 3) link of the application.
        static void OpenFromBook(Browser b, string applicationNo, string bidMode)
        {
            b.Get("/IPO/frmTransactionBook.aspx");
            string href = b.Doc.DocumentNode.SelectNodes("//a[@href]").Select(a => HttpUtility.HtmlDecode(a.GetAttributeValue("href", "")))
                .Single(h => h.Contains("ApplicationNo=" + applicationNo + "&") && h.Contains("BidMode=" + bidMode + "&"));
            b.Get(href);
            Assert.Equal(HttpStatusCode.OK, b.Status);
        }

        DataTable Revisions(long applicationNo)
        {
            return site.Rows("SELECT * FROM tblBids WHERE nApplicationNo = @p0 ORDER BY nRevisionNo", applicationNo);
        }

        // J8: C1001 modifies 10000001 (revision 0, pending): the page shows it in lots and rupees with
        // client, category and payment locked; 3 lots instead of 2 in bid 1, Bid, Confirm: revision 1.
        // Another user's new bid on an offer with terms of its own changes neither its title nor its terms.
        [Fact]
        public void ModifyShowsTheSavedBidAndSavesTheNextRevision()
        {
            Browser b = site.NewBrowser();
            b.SignIn("C1001");
            OpenFromBook(b, "10000001", "2");
            Assert.Contains("Bid Entry - Modify Bid", b.Html);
            Assert.Equal(new[] { "2", "20", "105", "2100", "1995.00" }, new[] { "txtQty1", "txtQuantity1", "txtPrice1", "txtAmt1", "txtPayableAmt1" }.Select(b.Value));
            Assert.Equal(new[] { "2", "20", "110", "2200", "2090" }, new[] { "txtQty2", "txtQuantity2", "txtPrice2", "txtAmt2", "txtPayableAmt2" }.Select(b.Value));
            Assert.Equal(new[] { "2090.00", "2200.00", "2090.00" }, new[] { "lblMarginPay", "lblBestBidAmt", "lblPayableAmt" }.Select(b.Value));
            Assert.Equal(new[] { "3", "HDFC", "HDFC01", "Fort", "50100012345678" },
                new[] { "rblPaymentMode", "ddlASBABank", "ddlASBALocation", "txtASBABranchName", "txtASBAAccountNo" }.Select(b.Value));
            Assert.Equal(new[] { "Ravi Kumar", "ABCPK1234F", "1", "IND", "IN30010012345678", "IN300100-HDFC Bank Ltd" },
                new[] { "txtClientName", "txtPanNo", "ddlIPOCategory", "ddlClientType", "ddlBeneficiaryId", "txtDPId" }.Select(b.Value));
            foreach (string id in new[] { "txtClientName", "txtPanNo", "txtAddress", "ddlIPOCategory", "ddlClientType", "ddlBeneficiaryId", "txtDPId", "rblPaymentMode" })
                Assert.True(b.Disabled(id), id + " is not locked");
            foreach (string id in new[] { "txtQty1", "txtPrice1", "txtQty3", "txtPrice3", "ddlASBABank", "btnBid" })
                Assert.False(b.Disabled(id), id + " is locked");

            Browser other = site.NewBrowser();
            other.SignIn("C1001");
            string terms = Path.Combine(site.Root, "Files", "BETAFIX.htm");
            File.WriteAllText(terms, "Beta Foods Ltd: terms and conditions");
            try { Assert.Contains("\"/Files/BETAFIX.htm\"", other.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=BETAFIX&BidMode=1&Revision=&OfferType=1").Html); }
            finally { File.Delete(terms); }
            b.Post("txtQty1", "txtQty1", "3");
            Assert.Contains("Bid Entry - Modify Bid", b.Html);
            Assert.Contains("\"/Files/IPO_TNC.htm\"", b.Html);
            b.Post("btnBid", "chkAgree", "on");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx?Revision=0&OfferType=1", b.Location);
            b.Follow().Post("btnConfirm");
            Assert.Contains("Application no 10000001, revision 1.", b.Html);
            DataRow saved = Revisions(10000001).Rows.Cast<DataRow>().Last();
            Assert.Equal(new object[] { 1L, 2L, "P", 30L, 105.0, 20L, 110.0, 2992.5, 3L, "HDFC01", "C1001", 2090.0 },
                new[] { "nRevisionNo", "nBidMode", "sBidStatus", "nQuantity1", "dPrice1", "nQuantity2", "dPrice2", "dPayableAmount", "nPaymentMode", "sASBALocationCode", "sClientId", "dPreviousMarginAmt" }
                .Select(c => saved[c]).ToArray());
        }

        // VerifyQtyPrice: 10000000 is at revision 1 and ALPHAIPO's retail flags allow raising quantity and
        // price only, so lowering either answers its message and saves nothing; raising both goes on.
        [Fact]
        public void RevisionFlagsForbidALowerQuantityOrPrice()
        {
            Browser b = site.NewBrowser();
            b.SignIn("C1001");
            OpenFromBook(b, "10000000", "2");
            Assert.Equal(new[] { "1", "4", "106", "1208160012345678" }, new[] { "hdnRevNo", "txtQty1", "txtPrice1", "ddlBeneficiaryId" }.Select(b.Value));

            b.Post("txtQty1", "txtQty1", "3").Post("btnBid", "chkAgree", "on");
            Assert.Null(b.Location);
            Assert.Contains("Lower Bid Quantity Revision is not allowed", b.Messages());

            OpenFromBook(b, "10000000", "2");
            b.Post("txtPrice1", "txtPrice1", "105").Post("btnBid", "chkAgree", "on");
            Assert.Null(b.Location);
            Assert.Contains("Lower Bid Price Revision is not allowed", b.Messages());
            Assert.Equal(2, Revisions(10000000).Rows.Count);

            OpenFromBook(b, "10000000", "2");
            b.Post("txtQty1", "txtQty1", "5").Post("txtPrice1", "txtPrice1", "107").Post("btnBid", "chkAgree", "on");
            Assert.Equal("", b.Messages());
            Assert.StartsWith(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx", b.Location);

            // Back from the summary, the rebuilt revision is checked against the flags again.
            b.Follow().Post("btnModify").Follow().Post("txtQty1", "txtQty1", "3").Post("btnBid", "chkAgree", "on");
            Assert.Contains("Lower Bid Quantity Revision is not allowed", b.Messages());
        }

        // J9: View locks every field of the saved bid, disables Bid and leaves Back.
        [Fact]
        public void ViewLocksEveryField()
        {
            Browser b = site.NewBrowser();
            b.SignIn("C1001");
            OpenFromBook(b, "10000000", "3");
            Assert.Contains("Bid Entry - View Bid", b.Html);
            Assert.Equal("Ravi Kumar", b.Value("txtClientName"));
            var open = b.Doc.DocumentNode.SelectNodes("//input[@id]|//select[@id]|//textarea[@id]")
                .Where(n => !new[] { "hidden", "submit" }.Contains(n.GetAttributeValue("type", "")) && !b.Disabled(n.Id)).Select(n => n.Id);
            Assert.Empty(open);
            Assert.True(b.Disabled("btnBid"));
            Assert.False(b.Disabled("btnBack"));
        }

        // J15: Back from a new bid goes to the offer list, from a modify or view to the transaction
        // book; Clear reloads an empty new bid of the same offer.
        [Fact]
        public void BackAndClear()
        {
            Browser b = site.NewBrowser();
            b.SignIn("C1001");
            b.Get("/IPO/frmIPOList.aspx");
            b.Get(HttpUtility.HtmlDecode(b.Doc.DocumentNode.SelectNodes("//a[@href]").Select(a => a.GetAttributeValue("href", "")).First(h => h.Contains("IPOCode=ALPHAIPO&"))));
            string newBid = site.BaseUrl + "IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=1&Revision=&OfferType=1";
            Assert.Equal(newBid, b.Url.ToString());
            b.Post("txtQty1", "txtQty1", "2");
            Assert.Equal("20", b.Value("txtQuantity1"));
            b.Post("btnClear");
            Assert.Equal(newBid, b.Location);
            b.Follow();
            Assert.Contains("Bid Entry - New Bid", b.Html);
            Assert.Equal(new[] { "", "" }, new[] { "txtQty1", "txtQuantity1" }.Select(b.Value));
            b.Post("btnBack");
            Assert.Equal(site.BaseUrl + "IPO/frmIPOList.aspx", b.Location);

            foreach (string mode in new[] { "2", "3" })
            {
                OpenFromBook(b, "10000000", mode);
                Assert.False(b.Disabled("btnBack"));
                Assert.Throws<ArgumentException>(() => b.Find("btnClear"));
                b.Post("btnBack");
                Assert.Equal(site.BaseUrl + "IPO/frmTransactionBook.aspx", b.Location);
            }
        }

        // J16: the back office opens 10000002 (status PIR) from the book: IPO31, and everything but the
        // depository choice is locked (DisablePageControls_PIR), but a walk-in's application number
        // stays open; a client's bid opened with PIMR also gets the first payment mode, hidden.
        [Fact]
        public void PendingInvestorRevisionLocksThePage()
        {
            string ipo31 = "This application is pending for investor revision (PIR)";
            Browser b = site.NewBrowser();
            b.SignIn("ADMIN");
            OpenFromBook(b, "10000002", "2");
            Assert.Contains("&BidStatus=PIR", b.Url.ToString());
            Assert.Contains(ipo31, b.Messages());
            Assert.Equal(new[] { "Meena Shah", "3", "108", "on" }, new[] { "txtClientName", "txtQty1", "txtPrice1", "chkAgree" }.Select(b.Value));
            foreach (string id in new[] { "txtApplicationNo", "txtClientName", "txtPanNo", "rblBidType", "txtQty1", "txtQty2", "txtPrice1",
                "chkAgree", "rblPaymentMode", "ddlASBABank", "ddlASBALocation", "txtASBABranchName", "txtASBAAccountNo", "txtDPId" })
                Assert.True(b.Disabled(id), id + " is not locked");
            Assert.False(b.Disabled("ddlBeneficiaryId"));
            b.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=2&Revision=0&ApplicationNo=50000001&OfferType=1&BidStatus=PIR");
            Assert.Contains(ipo31, b.Messages());
            Assert.False(b.Disabled("txtApplicationNo"));

            Browser c = site.NewBrowser();
            c.SignIn("C1001");
            c.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=2&Revision=1&ApplicationNo=10000000&OfferType=1&BidStatus=PIMR");
            Assert.Contains(ipo31, c.Messages());
            Assert.Equal("1", c.Value("rblPaymentMode"));
            Assert.Contains("display:none", c.Find("dvPaymentMode").GetAttributeValue("style", ""));
            Assert.True(c.Disabled("txtQty1"));
        }
    }
}
