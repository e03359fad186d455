<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControls_DPSearchUC" %>
<asp:TextBox ID="txtDP" runat="server" ToolTip="DP Id-DP Name" />
