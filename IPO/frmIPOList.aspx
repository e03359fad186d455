<%@ Page Language="C#" AutoEventWireup="true" Inherits="IPO_frmIPOList" %>
<html>
<head><title>Offers</title></head>
<body>
    <form id="frmIPOList" runat="server">
        <h3>Offers</h3>
        <asp:GridView ID="gvIPOList" runat="server" AutoGenerateColumns="false" CellPadding="4" EmptyDataText="No offer is open.">
            <Columns>
                <asp:BoundField HeaderText="Code" DataField="sIPOCode" />
                <asp:BoundField HeaderText="Name" DataField="sIPOName" />
                <asp:BoundField HeaderText="Offer type" DataField="sOfferType" />
                <asp:BoundField HeaderText="Closes" DataField="dtEndDate" />
                <asp:HyperLinkField Text="Bid" DataNavigateUrlFields="sIPOCode,nOfferType" DataNavigateUrlFormatString="frmBidTransactionNew.aspx?IPOCode={0}&BidMode=1&Revision=&OfferType={1}" />
            </Columns>
        </asp:GridView>
        <p><a href="frmTransactionBook.aspx">Transaction book</a></p>
    </form>
</body>
</html>
