<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControls_ClientIdUC" %>
Group Id: <asp:DropDownList ID="ddlGroupId" runat="server" />
<asp:Label ID="lblClientId" runat="server" Text="Client Id:" />
<asp:TextBox ID="txtClientId" runat="server" />
