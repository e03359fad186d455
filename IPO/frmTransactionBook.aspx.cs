/*
 * Lists each application from tblBids at its highest revision, newest application number first,
 * joined to the offer's name and type. A back-office user (@p0 = 1) sees every application. Any
 * other user sees only rows whose sClientId and sGroupId match their own UserId and GroupId. The
 * client column shows the client id, or the trimmed first and last name when the id is empty or
 * NULL.
 */
using System;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;

// The latest revision of each application: the signed-in client's own, or all for a back-office user.
public partial class IPO_frmTransactionBook : BasePage
{
    protected GridView gvBids;

    protected void Page_Load(object sender, EventArgs e)
    {
        LoggedInUser user = SessionManager.GetLoggedinUser;
        gvBids.DataSource = DataAccess.GetTable(user.UserInfo.IPOWEBConString,
            "SELECT b.nApplicationNo, b.nRevisionNo, b.sIPOCode, m.sIPOName, m.nOfferType, b.sPAN, b.sBidStatus, b.dPayableAmount,"
            + " COALESCE(NULLIF(b.sClientId, ''), TRIM(COALESCE(b.sFirstName, '') || ' ' || COALESCE(b.sLastName, ''))) AS sClient"
            + " FROM tblBids b JOIN tblIPOMaster m ON m.sIPOCode = b.sIPOCode"
            + " WHERE b.nRevisionNo = (SELECT MAX(nRevisionNo) FROM tblBids r WHERE r.nApplicationNo = b.nApplicationNo)"
            + " AND (@p0 = 1 OR (b.sClientId = @p1 AND b.sGroupId = @p2)) ORDER BY b.nApplicationNo DESC",
            GenericConfigManager.IsAdminUser ? 1 : 0, user.UserId, user.GroupId);
        gvBids.DataBind();
    }
}
