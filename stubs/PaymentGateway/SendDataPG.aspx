<%-- Stand-in for the payment gateway: shows every parameter it was sent and answers that nothing
     was paid. No payment is made and no balance changes. It is not a page of the site (no sign-in). --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (string key in Request.QueryString.AllKeys)
            sb.Append("<tr><th align=\"left\">").Append(Server.HtmlEncode(key)).Append("</th><td>").Append(Server.HtmlEncode(Request.QueryString[key])).Append("</td></tr>");
        foreach (string key in Request.Form.AllKeys)
            sb.Append("<tr><th align=\"left\">").Append(Server.HtmlEncode(key)).Append("</th><td>").Append(Server.HtmlEncode(Request.Form[key])).Append("</td></tr>");
        litParams.Text = sb.ToString();
    }
</script>
<html>
<head><title>Payment gateway (stand-in)</title></head>
<body>
    <h3>Payment gateway (stand-in)</h3>
    <p>Parameters received:</p>
    <table border="1" cellpadding="4"><asp:Literal ID="litParams" runat="server" /></table>
    <p><b>Nothing was paid.</b> This stand-in makes no payment and changes no balance.</p>
</body>
</html>
