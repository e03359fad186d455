/*
 * Shows the bid that the bid page left in the session, saves it on Confirm, and sends the user
 * back to the bid page on Modify. Page_Load renders the bid only on the first load and hides both
 * buttons when the session holds no bid. ShowBid builds the HTML table through Row and Bid, taking
 * display names from tblIPOMaster, tblIPOCategory and tblClientTypes and falling back to the raw
 * codes. After a successful save, the session entry is removed and the same Transaction object is
 * rendered again, with the application and revision numbers read from it after the save.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;
using FT.IPOBL;

// Confirmation of the bid that the bid page put in Session["BidConfirmTrans"] (prices and amounts
// there are in paise): Confirm saves it, Modify returns to the bid page, which rebuilds its form
// from the session.
public partial class IPO_frmBidTransactionSummary : BasePage
{
    protected Literal litBid;
    protected Label lblMessage;
    protected Button btnConfirm;
    protected Button btnModify;

    /// <summary>
    /// The session is read on every access, so this is null once Confirm has removed the entry or
    /// when the entry is not a Transaction.
    /// </summary>
    private Transaction BidTransaction { get { return Session["BidConfirmTrans"] as Transaction; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The bid is rendered only on the first load; on a postback the button handlers decide
        // what is shown.
        if (IsPostBack) return;
        if (BidTransaction == null)
        {
            lblMessage.Text = "There is no bid to confirm.";
            // With no bid, both buttons are hidden so that nothing can be confirmed or modified.
            btnConfirm.Visible = btnModify.Visible = false;
        }
        else ShowBid(BidTransaction);
    }

    private void ShowBid(Transaction t)
    {
        // At most one row is expected. The LEFT JOIN keeps the offer row even when the category
        // has no tblIPOCategory row, and the subquery yields NULL for an unknown client type. An
        // unknown offer gives no row at all, so n is null.
        DataTable names = DataAccess.GetTable(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
            "SELECT m.sIPOName, c.sAppShortDesc, (SELECT sClientTypeName FROM tblClientTypes WHERE sClientTypeCode = @p2) AS sClientTypeName"
            + " FROM tblIPOMaster m LEFT JOIN tblIPOCategory c ON c.sIPOCode = m.sIPOCode AND c.nAppCategoryCode = @p1 WHERE m.sIPOCode = @p0",
            t.IPOCode, t.User.IPOCategoryCode, t.User.ClientType);
        DataRow n = names.Rows.Count > 0 ? names.Rows[0] : null;
        StringBuilder sb = new StringBuilder("<table border=\"1\" cellpadding=\"4\">");
        // The value is the offer code alone when no name was found, otherwise the code, " - " and
        // the name.
        Row(sb, "Offer", t.IPOCode + (n == null ? "" : " - " + n["sIPOName"]));
        // The application number is shown only once it is above zero, and the revision only when
        // it is above zero too.
        if (t.ApplicationNo > 0) Row(sb, "Application no", t.ApplicationNo + (t.RevisionNo > 0 ? ", revision " + t.RevisionNo : ""));
        // When WAUserId is "0", the client's name is shown instead of the client id. Trim drops
        // the joining space when the first or last name is empty.
        if (t.User.WAUserId == "0") Row(sb, "Walk-in client", (t.User.FirstName + " " + t.User.LastName).Trim());
        else Row(sb, "Client", t.User.ClientId);
        Row(sb, "PAN", t.User.PAN);
        // DBNull comes from the LEFT JOIN finding no category row; in that case the numeric
        // category code is shown instead.
        Row(sb, "Category", n == null || n["sAppShortDesc"] == DBNull.Value ? t.User.IPOCategoryCode.ToString() : n["sAppShortDesc"].ToString());
        Row(sb, "Client type", n == null || n["sClientTypeName"] == DBNull.Value ? t.User.ClientType : n["sClientTypeName"].ToString());
        // A BidType of 2 is shown as cut-off and 3 as partial; any other value is shown as normal.
        Row(sb, "Bid type", t.BidType == 2 ? "Cut-off" : t.BidType == 3 ? "Partial" : "Normal");
        Bid(sb, 1, t.Quantity1, t.Price1);
        Bid(sb, 2, t.Quantity2, t.Price2);
        Bid(sb, 3, t.Quantity3, t.Price3);
        // The amount is stored in paise, so it is divided by 100 and shown with two decimals.
        Row(sb, "Payable amount", (t.PayableAmount / 100).ToString("0.00"));
        // Mode 2 is shown as cheque and 3 as ASBA; every other mode, 1 included, falls to the
        // payment gateway branch.
        if (t.PaymentMode == (int)PaymentModeValue.Cheque)
        {
            Row(sb, "Payment mode", "Cheque");
            Row(sb, "Cheque no", t.ChequeNo);
            Row(sb, "MICR code", t.MICRCode);
            Row(sb, "Bank", t.ChequeBranch);
            // Uses the same dd-MM-yyyy pattern as the date box of DateTimePickerUC.
            Row(sb, "Cheque date", t.ChequeDate.ToString("dd-MM-yyyy"));
        }
        else if (t.PaymentMode == (int)PaymentModeValue.ASBA)
        {
            Row(sb, "Payment mode", "ASBA");
            Row(sb, "Bank", t.ASBABankName);
            Row(sb, "Location", t.ASBALocationName);
            Row(sb, "Branch", t.ASBABranchName);
            Row(sb, "Account no", t.ASBAAccountNo);
        }
        else
        {
            Row(sb, "Payment mode", "Payment gateway");
            if (!string.IsNullOrEmpty(t.PGReferenceNo)) Row(sb, "PG reference no", t.PGReferenceNo);
        }
        litBid.Text = sb.Append("</table>").ToString();
    }

    private static void Bid(StringBuilder sb, int no, long quantity, double price)
    {
        // A bid with zero quantity is left out, so unused second and third bids add no row. For
        // example, quantity 30 at price 45050 paise shows price 450.50 and amount 30 * 45050 / 100
        // = 13515.00.
        if (quantity > 0)
            Row(sb, "Bid " + no, "Quantity " + quantity + ", price " + (price / 100).ToString("0.00") + ", amount " + (quantity * price / 100).ToString("0.00"));
    }

    private static void Row(StringBuilder sb, string name, string value)
    {
        // Only the value is HTML-encoded; the name is always one of the fixed captions that
        // ShowBid passes in.
        sb.Append("<tr><th align=\"left\">").Append(name).Append("</th><td>").Append(HttpUtility.HtmlEncode(value)).Append("</td></tr>");
    }

    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        Transaction t = BidTransaction;
        if (t == null)
        {
            lblMessage.Text = "There is no bid to confirm.";
            return;
        }
        try
        {
            // SaveTransaction reports failure through ResponseStatus and Messages; exceptions are
            // caught below.
            GenericResponse response = t.SaveTransaction();
            if (response.ResponseStatus)
            {
                // Saved: the session entry goes, so that posting again cannot save the bid twice.
                Session.Remove("BidConfirmTrans");
                btnConfirm.Visible = btnModify.Visible = false;
                // The table is rendered again because Page_Load skips rendering on a postback;
                // this time it shows the saved numbers and no buttons.
                ShowBid(t);
                lblMessage.Text = "The bid is saved. Application no " + t.ApplicationNo + ", revision " + t.RevisionNo + ".";
            }
            else
            {
                StringBuilder sb = new StringBuilder("The bid is not saved:<ul>");
                // Each failure message becomes an HTML-encoded list item inside the label.
                foreach (string message in response.Messages) sb.Append("<li>").Append(HttpUtility.HtmlEncode(message)).Append("</li>");
                lblMessage.Text = sb.Append("</ul>").ToString();
            }
        }
        catch (Exception ex)
        {
            // The log entry includes the stack trace only when the EXCEPTION_STACKTRACE_STATUS
            // setting is "ON".
            ErrorLog.WriteLog("frmBidTransactionSummary.aspx", "btnConfirm_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            lblMessage.Text = "The bid is not saved: " + HttpUtility.HtmlEncode(ex.Message);
        }
    }

    protected void btnModify_Click(object sender, EventArgs e)
    {
        Transaction t = BidTransaction;
        if (t == null)
        {
            lblMessage.Text = "There is no bid to modify.";
            return;
        }
        // The bid page is rebuilt from the same session entry. Revision and OfferType are passed
        // through from this page's query string, and a missing value encodes to null and so adds
        // nothing. Passing false means the response is not ended here, so the request completes
        // normally after the redirect.
        Response.Redirect("frmBidTransactionNew.aspx?IPOCode=" + HttpUtility.UrlEncode(t.IPOCode) + "&BidMode=" + t.BidMode
            + "&Revision=" + HttpUtility.UrlEncode(Request.QueryString["Revision"]) + "&OfferType=" + HttpUtility.UrlEncode(Request.QueryString["OfferType"]) + "&Confirm=Y", false);
    }
}
