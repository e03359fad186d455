<%@ Control Language="C#" AutoEventWireup="true" Inherits="DateTimePickerUC" %>
<asp:TextBox ID="txtDate" runat="server" MaxLength="10" ToolTip="dd-mm-yyyy" />
