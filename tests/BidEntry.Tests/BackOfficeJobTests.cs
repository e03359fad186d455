using System.Linq;
using Xunit;

namespace BidEntry.Tests
{
    // Jobs J10-J12 of the back-office user (ADMIN): a registered client looked up with Go, a
    // walk-in client entered or searched, and a walk-in whose PAN already bid in the offer.
    [Collection("Site")]
    public class BackOfficeJobTests
    {
        const string NewAlpha = "/IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=1&Revision=&OfferType=1";
        readonly SiteFixture site;
        public BackOfficeJobTests(SiteFixture site) { this.site = site; }

        Browser Admin(string url = NewAlpha)
        {
            Browser b = site.NewBrowser();
            b.SignIn("ADMIN");
            return b.Get(url);
        }

        static bool Shown(Browser b, string id) { return b.Doc.GetElementbyId(id) != null; }

        // Disabled, or greyed out by Mono's aspNetDisabled class.
        static bool DisabledOrGreyed(Browser b, string id) { return b.Disabled(id) || b.Find(id).GetAttributeValue("class", "").Contains("aspNetDisabled"); }

        // Ticks walk-in and searches a walk-in client by PAN (ddlSearch P).
        static Browser WalkInByPan(Browser b, string pan)
        {
            b.Post("chkWalkinClient", "chkWalkinClient", "on").Post("ddlSearch", "ddlSearch", "P");
            return b.Post("btnSearchWalkinClient", "txtSearchText", pan);
        }

        // One bid of 10 lots at 105, paid by cheque, terms agreed.
        static Browser Bid(Browser b, string applicationNo, params string[] fields)
        {
            b.Post("txtQty1", "txtQty1", "10", "txtPrice1", "105");
            return b.Post("btnBid", new[] { "txtApplicationNo", applicationNo, "rblPaymentMode", "2", "txtChequeNo", "123456",
                "txtMICRNo", "110240001", "ddlBank", "B001", "chkAgree", "on" }.Concat(fields).ToArray());
        }

        // J10: Go with group HO and client C1001 fills the client's details, locks his client type
        // (kept on a change of category) and opens Bid.
        [Fact]
        public void GoFillsARegisteredClientAndEnablesBid()
        {
            Browser b = Admin().Go("C1001");
            Assert.Equal("", b.Messages());
            Assert.Equal("Ravi Kumar", b.Value("txtClientName"));
            Assert.Equal("ABCPK1234F", b.Value("txtPanNo"));
            Assert.Equal("12 MG Road, Fort, Mumbai 400001", b.Value("txtAddress"));
            Assert.Equal("SB01", b.Value("txtSubBroker"));
            Assert.Equal(new[] { "IN30010012345678", "1208160012345678" }, b.Find("ddlBeneficiaryId").SelectNodes("option").Select(o => o.GetAttributeValue("value", "")));
            Assert.Equal("IN300100", b.Value("ddlDPId"));
            Assert.Equal("250000.00", b.Value("lblAvailAmt"));
            Assert.Equal("IND", b.Value("ddlClientType"));
            Assert.True(DisabledOrGreyed(b, "ddlClientType"));
            Assert.False(DisabledOrGreyed(b, "btnBid"));
            Assert.Equal("IND", b.Post("ddlIPOCategory", "ddlIPOCategory", "2").Value("ddlClientType"));
        }

        // J10's refusals: each rule of Go answers with its message and keeps Bid shut where Go shuts it.
        [Fact]
        public void GoRefusesInactiveUnmappedOrUnstartedCases()
        {
            Browser b = Admin().Go("C1003");
            Assert.Equal("Inactive client cannot place bid.", b.Messages());
            Assert.True(DisabledOrGreyed(b, "btnBid"));
            Assert.Equal("The IPO product is not enabled for this client, so a bid cannot be placed.", Admin().Go("C1004").Messages());
            Assert.Equal("Selected Client Type is not Mapped with this IPO/FPO, so Bid Entry is not allowed", Admin().Go("C1005").Messages());
            b = Admin("/IPO/frmBidTransactionNew.aspx?IPOCode=GAMMAOFS&BidMode=1&Revision=&OfferType=3").Go("C1008");
            Assert.Equal("The client has no UCC for the exchanges, so an OFS bid cannot be placed.", b.Messages());
            b = Admin("/IPO/frmBidTransactionNew.aspx?IPOCode=DELTAFPO&BidMode=1&Revision=&OfferType=2").Go("C1001");
            Assert.Equal("Bid can be submitted only on or after the Start date", b.Messages());
            Assert.True(DisabledOrGreyed(b, "btnBid"));
        }

        // J11: a new walk-in client typed in, with an application number of 8 digits, reaches the
        // summary, and Confirm saves it as a walk-in, external application.
        [Fact]
        public void WalkInBidReachesTheSummaryAndIsSaved()
        {
            Browser b = Admin().Post("chkWalkinClient", "chkWalkinClient", "on");
            Assert.Equal("on", b.Value("chkWalkinClient"));
            Assert.True(DisabledOrGreyed(b, "chkExternalApp") && b.Value("chkExternalApp") == "on");
            Assert.False(Shown(b, "ClientIdSearchUC_txtClientId") || Shown(b, "btnGo"));
            Assert.Equal("S", b.Value("ddlSearch"));
            Assert.NotNull(b.Find("ddlClientType").SelectSingleNode("option[@value='CO']"));
            Bid(b, "61100001", "DPSearchUC$txtDP", "IN300500-Axis Securities", "txtBeneficiaryId", "11223344", "txtClientName", "Mohan Lal",
                "txtPanNo", "KQRPT4321B", "txtAddress", "1 Ring Road, Delhi", "ddlClientType", "IND");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx?Revision=&OfferType=1", b.Location);
            Assert.Contains("The bid is saved. Application no 61100001", b.Follow().Post("btnConfirm").Html);
            Assert.Equal("11|KQRPT4321B|IN30050011223344",
                site.Scalar("SELECT bManualClient || bExternalApplication || '|' || sPAN || '|' || sDPId || sBeneficiaryId FROM tblBids WHERE nApplicationNo = 61100001"));
        }

        // J11's search: by PAN and by beneficiary id a known walk-in fills the form, "Other" opens the
        // DP search and beneficiary box (a CDSL beneficiary typed there must start with its DP), an
        // unknown PAN answers with the failure message.
        [Fact]
        public void WalkInSearchFillsAKnownClientOrSaysItIsUnknown()
        {
            Browser b = WalkInByPan(Admin(), "AFZPI7788Q");
            Assert.Equal("Suresh Iyer", b.Value("txtClientName"));
            Assert.Equal("AFZPI7788Q", b.Value("txtPanNo"));
            Assert.Equal(new[] { "IN30020087654321", "-100" }, b.Find("ddlBeneficiaryId").SelectNodes("option").Select(o => o.GetAttributeValue("value", "")));
            b.Post("ddlBeneficiaryId", "ddlBeneficiaryId", "-100");
            Assert.True(Shown(b, "DPSearchUC1_txtDP") && Shown(b, "txtSearchBeneficiaryId") && !Shown(b, "ddlBeneficiaryId"));
            Assert.Contains("First 8 characters of Beneficiary Id should match DP Id",
                Bid(b, "61100004", "DPSearchUC1$txtDP", "12081600-ICICI Securities Ltd", "txtSearchBeneficiaryId", "1208170055556666").Messages());
            Bid(b, "61100004", "DPSearchUC1$txtDP", "12081600-ICICI Securities Ltd", "txtSearchBeneficiaryId", "1208160055556666");
            Assert.Contains("display:block", b.Find("pnlDuplicatePAN").GetAttributeValue("style", ""));
            b.Post("btnDupPANOk");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx?Revision=&OfferType=1", b.Location);

            b = Admin().Post("chkWalkinClient", "chkWalkinClient", "on").Post("ddlSearch", "ddlSearch", "B").Post("btnSearchWalkinClient", "txtSearchText", "IN30020087654321");
            Assert.Equal("AFZPI7788Q", b.Value("txtPanNo"));
            Assert.Equal("IN30020087654321", b.Value("txtBeneficiaryId_R"));

            b = WalkInByPan(Admin(), "ZZZPZ9999Z");
            Assert.Equal("No walk-in client with PAN ZZZPZ9999Z is known.", b.Messages());
            Assert.Equal("", b.Value("txtClientName"));
        }

        // J11's switches: External Application alone clears and opens the number box; unticking
        // walk-in restores the registered-client form; a number not of 8 digits is refused (IPO32).
        [Fact]
        public void ApplicationNumberBoxFollowsTheBoxesAndItsLength()
        {
            Browser b = Admin().Post("chkExternalApp", "chkExternalApp", "on", "txtApplicationNo", "123");
            Assert.False(DisabledOrGreyed(b, "txtApplicationNo"));
            Assert.Equal("", b.Value("txtApplicationNo"));

            b = Admin().Post("chkWalkinClient", "chkWalkinClient", "on").Post("chkWalkinClient", "chkWalkinClient", null);
            Assert.True(Shown(b, "ClientIdSearchUC_txtClientId") && Shown(b, "btnGo") && !Shown(b, "ddlSearch"));
            Assert.True(b.Value("chkExternalApp") == null && DisabledOrGreyed(b, "txtApplicationNo"));

            b = Bid(WalkInByPan(Admin(), "AFZPI7788Q"), "6110002");
            Assert.Null(b.Location);
            Assert.Contains("Please enter a valid Application No of 8 digits.", b.Messages());
        }

        // J12: a walk-in bid on a PAN that already bid in the offer asks first; Details downloads the
        // earlier bids as CSV, OK goes on to the summary.
        [Fact]
        public void DuplicatePanAsksThenDownloadsOrContinues()
        {
            Browser b = Bid(WalkInByPan(Admin(), "AFZPI7788Q"), "61100003");
            Assert.Null(b.Location);
            Assert.Equal("Bid has already placed in this offer using the same PAN number AFZPI7788Q.Do you want to continue?", b.Value("lblDuplicatePANMessage"));
            Assert.Contains("display:block", b.Find("pnlDuplicatePAN").GetAttributeValue("style", ""));

            b.Post("btnDupPANOk");
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionSummary.aspx?Revision=&OfferType=1", b.Location);
            Assert.Contains("AFZPI7788Q", b.Follow().Html);

            b = Bid(WalkInByPan(Admin(), "AFZPI7788Q"), "61100003").Post("btnDupPANDetails");
            Assert.StartsWith("attachment; filename=DuplicatePAN_", b.ContentDisposition);
            Assert.Contains("\n50000001,ALPHAIPO,AFZPI7788Q,Suresh,Iyer,", b.Html);
        }
    }
}
