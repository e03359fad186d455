/*
 * Checks the business-layer classes against seeded offers, clients and bids, calling them directly
 * rather than through the site. Each test asserts on values the seed puts in place: offer details
 * by category, client types, registered and walk-in clients, duplicate PANs and saved bids. Every
 * call takes the connection string `con` from the field below. The save tests hand `Transaction`
 * prices and amounts scaled up by 100 and expect `GetTransactionDetails` to read them back divided
 * by 100.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using FT.GenericBL;
using FT.IPOBL;
using Xunit;

namespace BidEntry.Tests
{
    // Rule tests: the business layer against a fresh database built from db/ipo.sql.
    public class BusinessLayerTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so this initializer builds a
        /// fresh database per test. Expected values such as the next application number 10000003
        /// rely on starting from the unmodified seed.
        /// </summary>
        readonly string con = TestDatabase.Create();

        /// <summary>
        /// Returns one column's values as strings, in the table's row order, so assertions built on
        /// it also check the order the query returns. A DBNull value becomes an empty string
        /// through `ToString`.
        /// </summary>
        static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        // A new bid of C1001 on ALPHAIPO as btnBid_Click hands it over: prices and amounts x100.
        Transaction NewBidOfC1001()
        {
            Transaction bid = new Transaction(con);
            bid.IPOCode = "ALPHAIPO";
            bid.BidMode = (int)BidModeValue.New;
            // Loads C1001's registered details into `User` first, so the DP and beneficiary values
            // set after it are the ones the bid carries.
            bid.User.GetRegisteredClientDetails("C1001", "HO", con, con, "");
            bid.User.DPId = "IN300100";
            bid.User.DPIdName = "HDFC Bank Ltd";
            bid.User.BeneficiaryId = "12345678";
            bid.User.IPOCategoryCode = 1;
            bid.User.UCC = "";
            bid.BidType = 1;
            bid.Quantity1 = 30;
            // Worked values for 30 shares at 107.00: the best bid is 30 × 107 = 3210 (321000), and
            // 5 % off leaves 3049.5 (304950) for margin, payable and bid amount. `Discount1` is
            // 107 × 0.05 = 5.35 per share. `Discount1` and `PayableAmt1` are set without the x100
            // scaling.
            bid.Price1 = 10700;
            bid.Discount1 = 5.35;
            bid.PayableAmt1 = 3049.5;
            bid.TotalBids = 1;
            bid.BestBid = 1;
            bid.BestBidAmount = 321000;
            bid.MarginAmount = 304950;
            bid.PayableAmount = 304950;
            bid.BidAmount = 304950;
            bid.PaymentMode = (int)PaymentModeValue.ASBA;
            bid.ASBABankCode = "SBI";
            bid.ASBALocationCode = "SBI01";
            bid.ASBAAccountNo = "30012345678";
            bid.BidEnteredByClientId = "C1001";
            bid.BidEnteredByGroupId = "HO";
            return bid;
        }

        [Fact]
        public void ClientTypesFollowTheOfferAndCategory()
        {
            ClientType clientType = new ClientType(con);
            // Category 1 on ALPHAIPO maps to IND, HUF and NRI, in that order.
            DataTable retail = clientType.GetMappedClientTypeList(1, "ALPHAIPO", true).ResponseDataset.Tables[0];
            Assert.Equal(new[] { "IND", "HUF", "NRI" }, Column(retail, "sClientTypeCode"));
            Assert.Equal("Individual", retail.Rows[0]["sClientTypeName"]);

            // Category "NIB" returns a single row. It joins "code|name" pairs sorted by code and
            // names CO as the default.
            DataRow nib = clientType.GetClientTypeMappedList("ALPHAIPO", 1, false, "NIB").ResponseDataset.Tables[0].Rows[0];
            Assert.Equal("CO|Corporate Body,HUF|Hindu Undivided Family,IND|Individual,NRI|Non Resident Indian", nib["ClientTypeCodeName"]);
            Assert.Equal("CO", nib["sDefault"]);

            // Passing -1 gives one row whose codes cover all seven types. The order of the list is
            // not part of the check, so it is sorted before the comparison.
            DataTable all = clientType.GetClientTypeMappedList("ALPHAIPO", 1, false, -1).ResponseDataset.Tables[0];
            Assert.Equal(new[] { "CO", "EMP", "FII", "HUF", "IND", "MF", "NRI" }, all.Rows[0]["sClientTypeCode"].ToString().Split(',').OrderBy(c => c));
        }

        [Fact]
        public void ClientTypesOfAnOfferAreListedByCategoryAndNamed()
        {
            GenericResponse forIpo = Transaction.GetClientTypeforIPO(con, "ALPHAIPO");
            // One row per category of the offer, each holding a comma-joined list of codes.
            Assert.Equal(new[] { "IND,HUF,NRI", "CO,IND,HUF,NRI", "MF,FII", "EMP" },
                Column(forIpo.ResponseDataset.Tables[0], "sClientTypeCode"));
            // Wrapping each list in commas makes TRS match only as a whole code, not as part of a
            // longer one.
            Assert.DoesNotContain(forIpo.ResponseDataset.Tables[0].Rows.Cast<DataRow>(), r => ("," + r[0] + ",").Contains(",TRS,"));

            // GAMMAOFS's code list becomes sorted "code|name" pairs, the same string the NIB
            // category of ALPHAIPO gives.
            DataTable names = new ClientType(con).ProcessIPOClientTypeName(Transaction.GetClientTypeforIPO(con, "GAMMAOFS").ResponseDataset);
            Assert.Equal("CO|Corporate Body,HUF|Hindu Undivided Family,IND|Individual,NRI|Non Resident Indian", names.Rows[0]["ClientTypeCodeName"]);
        }

        [Fact]
        public void CategoryDetailsOfAnOfferFillTheirOwnFields()
        {
            IPO ipo = new IPO(con);
            Assert.True(ipo.GetIPOBrokerSpecificDetails("ALPHAIPO").ResponseStatus);
            IPODetails d = ipo.IPODetails;
            Assert.Equal("1", d.MinRetailMarginFlag);
            Assert.Equal(100, d.MinRetailMargin);
            Assert.Equal("1", d.DiscountRetFlag);
            Assert.Equal(5, d.RetailDiscount);
            Assert.Equal(100, d.RetFloorPrice);
            Assert.Equal(110, d.RetCapPrice);
            Assert.Equal(105, d.RetPartialPrice);
            Assert.True(d.RETManual && d.RETCutOff && d.RETPartial);
            Assert.Equal(1, d.RetModifyQtyFlag);
            Assert.Equal(200001, d.MinNIBAmount);
            Assert.False(d.QIBCutOff);
            // The QIB book closes before the retail book.
            Assert.True(d.QIBEndDate < d.RetEndDate);
            Assert.Equal("0", d.DiscountEMPFlag);
            Assert.Equal(10, d.EMPDiscount);
            Assert.Equal(500000, d.MaxEMPAmount);
            Assert.Equal(DateTime.Today, d.EMPStartDate);

            IPO ofs = new IPO(con);
            ofs.GetIPOBrokerSpecificDetails("GAMMAOFS");
            Assert.Equal(250, ofs.IPODetails.NonCustFloorPrice);
            Assert.Equal(300, ofs.IPODetails.NonCustCapPrice);
            Assert.Equal(10000, ofs.IPODetails.MinNonCustAmount);
            // The offer for sale has no retail band, so the retail floor price stays 0.
            Assert.Equal(0, ofs.IPODetails.RetFloorPrice);
        }

        [Fact]
        public void CommonDetailsOfAnOffer()
        {
            IPO ofs = new IPO(con);
            Assert.True(ofs.GetIPOCommonDetails("GAMMAOFS").ResponseStatus);
            Assert.Equal("Gamma Power Ltd - Offer for Sale", ofs.IPOName);
            // Each exchange row pairs its id with that exchange's code for the offer.
            Assert.Equal(new[] { "1:GAMMAPWR", "3:532123" }, ofs.Exchange.Rows.Cast<DataRow>().Select(r => r["nExchangeID"] + ":" + r["sExchangeCode"]).ToArray());

            IPO fixedPrice = new IPO(con);
            fixedPrice.GetIPOCommonDetails("BETAFIX");
            Assert.Equal((int)IPOConstants.IPOType.Fixed, fixedPrice.IPOType);
            Assert.Equal(100, fixedPrice.MarketLotQty);
            // An unknown offer code gives a failed status instead of an exception.
            Assert.False(new IPO(con).GetIPOCommonDetails("NOSUCH").ResponseStatus);
        }

        [Fact]
        public void OfferEndHasPassedOnlyAfterIt()
        {
            // The time string drops seconds, so a margin of two minutes on each side keeps both
            // results stable when a minute boundary passes during the test.
            Assert.True(IPO.IsIPOExpired(con, DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm")).ResponseStatus);
            Assert.False(IPO.IsIPOExpired(con, DateTime.Now.AddMinutes(2).ToString("yyyy-MM-dd HH:mm")).ResponseStatus);
        }

        [Fact]
        public void RegisteredClientLookup()
        {
            UserDetails user = new UserDetails(con);
            GenericResponse response = user.GetRegisteredClientDetails("C1001", "HO", con, con, "");
            Assert.True(response.ResponseStatus);
            Assert.Equal("Ravi Kumar", user.FirstName + " " + user.LastName);
            Assert.Equal("ABCPK1234F", user.PAN);
            Assert.Equal("IND", user.ClientType);
            Assert.Equal(250000, user.IPOBalance);
            // Each beneficiary id is the DP id joined to the account: "IN300100" + "12345678".
            Assert.Equal(new[] { "IN30010012345678", "1208160012345678" }, Column(user.BeneficiaryDetails, "sClientBeneficiaryId"));
            Assert.Equal("IN30010012345678-Primary", user.BeneficiaryDetails.Rows[0]["sClientBeneficiaryIdNRemark"]);
            Assert.Equal(new[] { "IN300100-HDFC Bank Ltd", "12081600-ICICI Securities Ltd" }, Column(user.BeneficiaryDetails, "sDPIdAndName"));
            // The third table of the response holds the client's bank accounts.
            DataRow bank = response.ResponseDataset.Tables[2].Rows[0];
            Assert.Equal("HDFC|Mumbai|50100012345678", bank["sBankId"] + "|" + bank["sBankBranchCity"] + "|" + bank["sAccountNo"]);
            // The fund lookup returns the same balance that `IPOBalance` holds.
            Assert.Equal(250000, UserDetails.GetFundDetails("C1001", "HO", true, con, con));

            GenericResponse unknown = new UserDetails(con).GetRegisteredClientDetails("C9999", "HO", con, con, "");
            Assert.False(unknown.ResponseStatus);
            // A failed lookup still explains itself with at least one message.
            Assert.NotEmpty(unknown.Messages);
        }

        [Fact]
        public void UCCsOfAClient()
        {
            DataRow nseOnly = new UserDetails(con).GetClientUCCDetails("C1002", "HO", con).ResponseDataset.Tables[0].Rows[0];
            Assert.Equal("NC1002", nseOnly["sNSEUCC"]);
            // A UCC the client lacks comes back as an empty string, not null.
            Assert.Equal("", nseOnly["sBSEUCC"]);
            Assert.False(new UserDetails(con).GetClientUCCDetails("C1004", "HO", con).ResponseStatus);
        }

        [Fact]
        public void WalkInClientLookup()
        {
            UserDetails byPan = new UserDetails(con);
            // Looks up by PAN alone, with the beneficiary id empty.
            GenericResponse response = byPan.GetManualClientDetails("AFZPI7788Q", "", false);
            Assert.True(response.ResponseStatus);
            Assert.Equal("AFZPI7788Q", response.ResponseDataset.Tables[0].Rows[0]["sPAN"]);
            Assert.Equal("Suresh Iyer", byPan.FirstName + " " + byPan.LastName);
            Assert.Equal("IND", byPan.ClientType);
            Assert.Equal("HO", byPan.GroupId);
            Assert.Equal(new[] { "IN30020087654321" }, Column(byPan.BeneficiaryDetails, "sClientBeneficiaryId"));
            Assert.Equal("IN300200", byPan.BeneficiaryDetails.Rows[0]["sDPId"]);

            UserDetails byBeneficiary = new UserDetails(con);
            // The last eight characters of the beneficiary id are enough to find the same client.
            GenericResponse found = byBeneficiary.GetManualClientDetails("", "87654321", false);
            Assert.Equal("AFZPI7788Q", found.ResponseDataset.Tables[0].Rows[0]["sPAN"]);

            GenericResponse unknown = new UserDetails(con).GetManualClientDetails("ZZZPZ9999Z", "", false);
            Assert.False(unknown.ResponseStatus);
            // The failure message names the PAN that was searched for.
            Assert.Contains("ZZZPZ9999Z", unknown.Messages[0]);
        }

        [Fact]
        public void DuplicatePANIsAnotherApplicationOfTheSameOffer()
        {
            IPOTransaction transaction = new IPOTransaction();
            // The application number passed in is excluded from the result. Excluding 50000009
            // leaves 50000001 as the PAN's other ALPHAIPO application.
            DataTable other = transaction.GetDuplicatePANDetails(con, "ALPHAIPO", "AFZPI7788Q", "50000009").ResponseDataset.Tables[0];
            Assert.Equal(new[] { "50000001" }, Column(other, "nApplicationNo"));
            // When 50000001 itself is excluded, the PAN has no other application on ALPHAIPO.
            Assert.Empty(transaction.GetDuplicatePANDetails(con, "ALPHAIPO", "AFZPI7788Q", "50000001").ResponseDataset.Tables[0].Rows);
            Assert.Empty(transaction.GetDuplicatePANDetails(con, "BETAFIX", "AFZPI7788Q", "").ResponseDataset.Tables[0].Rows);

            // A new GUID in the name keeps test runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "dup-" + Guid.NewGuid().ToString("N") + ".csv");
            Assert.True(transaction.ExportDuplicatePANCSVFile(other, file).ResponseStatus);
            string[] lines = File.ReadAllLines(file);
            // A header line plus one line for the single duplicate.
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("50000001,ALPHAIPO,AFZPI7788Q,Suresh,Iyer,", lines[1]);
        }

        [Fact]
        public void SavedBidIsReadBackInRupees()
        {
            Transaction bid = NewBidOfC1001();
            Assert.True(bid.SaveTransaction().ResponseStatus);
            // First new application number after the seed's; a new bid starts at revision 0.
            Assert.Equal(10000003, bid.ApplicationNo);
            Assert.Equal(0, bid.RevisionNo);

            Transaction saved = new Transaction(con);
            Assert.True(saved.GetTransactionDetails("10000003", "ALPHAIPO", con, con).ResponseStatus);
            // Read back divided by 100: 10700 becomes 107 and 321000 becomes 3210.
            Assert.Equal(107, saved.Price1);
            Assert.Equal(30, saved.Quantity1);
            Assert.Equal(3210, saved.BestBidAmount);
            Assert.Equal(3049.5, saved.MarginAmount);
            Assert.Equal(3049.5, saved.BidAmount);
            Assert.Equal(5.35, saved.Discount1);
            Assert.Equal("P", saved.BidStatus);
            Assert.Equal((int)PaymentModeValue.ASBA, saved.PaymentMode);
            Assert.Equal("SBI01", saved.ASBALocationCode);
            Assert.Equal("C1001", saved.User.ClientId);
            Assert.Equal("IND", saved.User.ClientType);
            Assert.Equal("IN300100-HDFC Bank Ltd", saved.User.DPIdnName);
            Assert.Equal("12345678", saved.User.BeneficiaryId);
            Assert.Equal(250000, saved.User.IPOBalance);
        }

        [Fact]
        public void RevisionTakesTheNextRevisionNumberAndExternalNumbersAreKept()
        {
            Transaction revision = NewBidOfC1001();
            revision.BidMode = (int)BidModeValue.Revision;
            // Revises the seeded application 10000001, which keeps its number and moves to the
            // next revision.
            revision.ApplicationNo = 10000001;
            revision.BidStatus = "P";
            revision.PreviousMarginAmt = 209000;
            Assert.True(revision.SaveTransaction().ResponseStatus);
            Assert.Equal(10000001, revision.ApplicationNo);
            Assert.Equal(1, revision.RevisionNo);

            Transaction latest = new Transaction(con);
            latest.GetTransactionDetails("10000001", "ALPHAIPO", con, con);
            Assert.Equal(1, latest.RevisionNo);
            Assert.Equal(107, latest.Price1);
            // The previous margin is stored scaled like the other amounts: 209000 reads back as
            // 2090.
            Assert.Equal(2090, latest.PreviousMarginAmt);

            Transaction external = NewBidOfC1001();
            // An external application keeps the number it was given, 60000001, rather than taking
            // the next one, and starts at revision 0.
            external.ExternalApplication = true;
            external.ApplicationNo = 60000001;
            external.SaveTransaction();
            Assert.Equal(60000001, external.ApplicationNo);
            Assert.Equal(0, external.RevisionNo);
        }
    }
}
