using System.Net;
using Xunit;

namespace BidEntry.Tests
{
    [Collection("Site")]
    public class NewBidPageTests
    {
        readonly SiteFixture site;
        public NewBidPageTests(SiteFixture site) { this.site = site; }

        // J1: a client opens a new bid on the open book-building IPO of the seed (ALPHAIPO): sent to
        // sign in first, he comes back to the page, which shows the offer and his name.
        [Fact]
        public void NewBidOpensForTheOfferAndTheClient()
        {
            Browser browser = site.NewBrowser();
            browser.Get("/IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=1&Revision=&OfferType=1");
            Assert.Equal(HttpStatusCode.Found, browser.Status);
            Assert.StartsWith(site.BaseUrl + "stubs/SignIn/Login.aspx?ReturnUrl=", browser.Location);
            browser.Follow().Post("btnSignIn", "txtUserId", "C1001").Follow();
            Assert.Equal(site.BaseUrl + "IPO/frmBidTransactionNew.aspx?IPOCode=ALPHAIPO&BidMode=1&Revision=&OfferType=1", browser.Url.ToString());
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("Bid Entry - New Bid", browser.Html);
            Assert.Contains("Alpha Infra Ltd", browser.Html);
            Assert.Equal("Ravi Kumar", browser.Value("txtClientName").Trim());
        }
    }
}
