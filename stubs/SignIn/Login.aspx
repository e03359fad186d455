<%-- Stand-in for the sign-in service: signs a user in from tblUsers by user id, with no password,
     and returns to the page asked for. --%>
<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="FT" %>
<%@ Import Namespace="FT.GenericBL" %>
<script runat="server">
    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        DataTable users = DataAccess.GetTable(new UserInfo().WEBADMINConString,
            "SELECT sUserId, sGroupId, sUserCode, sGroupCode, sOCToken, bIsAdmin FROM tblUsers WHERE sUserId = @p0", txtUserId.Text.Trim().ToUpper());
        if (users.Rows.Count == 0)
        {
            lblMessage.Text = "Unknown user id.";
            return;
        }
        DataRow row = users.Rows[0];
        Session[SessionManager.LOGGED_IN_USER] = new LoggedInUser(row["sUserId"].ToString(), row["sGroupId"].ToString(),
            row["sUserCode"].ToString(), row["sGroupCode"].ToString(), row["sOCToken"].ToString(), Convert.ToInt32(row["bIsAdmin"]) == 1);
        string returnUrl = Request.QueryString["ReturnUrl"];
        Response.Redirect(string.IsNullOrEmpty(returnUrl) || !returnUrl.StartsWith("/") ? "~/IPO/frmIPOList.aspx" : returnUrl, false);
    }
</script>
<html>
<head><title>Sign in</title></head>
<body>
    <form id="frmLogin" runat="server">
        <h3>Sign in (stand-in)</h3>
        User id: <asp:TextBox ID="txtUserId" runat="server" />
        <asp:Button ID="btnSignIn" runat="server" Text="Sign in" OnClick="btnSignIn_Click" />
        <asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
