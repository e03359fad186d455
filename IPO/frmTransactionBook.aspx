<%@ Page Language="C#" AutoEventWireup="true" Inherits="IPO_frmTransactionBook" %>
<html>
<head><title>Transaction Book</title></head>
<body>
    <form id="frmTransactionBook" runat="server">
        <h3>Transaction Book</h3>
        <asp:GridView ID="gvBids" runat="server" AutoGenerateColumns="false" CellPadding="4" EmptyDataText="No bids.">
            <Columns>
                <asp:BoundField HeaderText="Application no" DataField="nApplicationNo" />
                <asp:BoundField HeaderText="Revision" DataField="nRevisionNo" />
                <asp:BoundField HeaderText="Offer" DataField="sIPOName" />
                <asp:BoundField HeaderText="Client" DataField="sClient" />
                <asp:BoundField HeaderText="PAN" DataField="sPAN" />
                <asp:BoundField HeaderText="Status" DataField="sBidStatus" />
                <asp:BoundField HeaderText="Amount" DataField="dPayableAmount" DataFormatString="{0:0.00}" />
                <asp:HyperLinkField Text="Modify" DataNavigateUrlFields="sIPOCode,nRevisionNo,nApplicationNo,nOfferType,sBidStatus" DataNavigateUrlFormatString="frmBidTransactionNew.aspx?IPOCode={0}&BidMode=2&Revision={1}&ApplicationNo={2}&OfferType={3}&BidStatus={4}" />
                <asp:HyperLinkField Text="View" DataNavigateUrlFields="sIPOCode,nRevisionNo,nApplicationNo,nOfferType,sBidStatus" DataNavigateUrlFormatString="frmBidTransactionNew.aspx?IPOCode={0}&BidMode=3&Revision={1}&ApplicationNo={2}&OfferType={3}&BidStatus={4}" />
            </Columns>
        </asp:GridView>
        <p><a href="frmIPOList.aspx">Offers</a></p>
    </form>
</body>
</html>
