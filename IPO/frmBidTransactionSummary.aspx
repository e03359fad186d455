<%@ Page Language="C#" AutoEventWireup="true" Inherits="IPO_frmBidTransactionSummary" %>
<html>
<head><title>Bid Summary</title></head>
<body>
    <form id="frmBidTransactionSummary" runat="server">
        <h3>Bid Summary</h3>
        <asp:Literal ID="litBid" runat="server" />
        <p><asp:Label ID="lblMessage" runat="server" /></p>
        <asp:Button ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" />
        <asp:Button ID="btnModify" runat="server" Text="Modify" OnClick="btnModify_Click" />
        <p><a href="frmTransactionBook.aspx">Transaction book</a> | <a href="frmIPOList.aspx">Offers</a></p>
    </form>
</body>
</html>
