<%@ Page Language="C#" AutoEventWireup="true" Inherits="IPO_frmBidTransactionNew" %>
<%@ Register Src="~/UserControls/ClientIdUC.ascx" TagName="ClientIdUC" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/DPSearchUC.ascx" TagName="DPSearchUC" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/DateTimePickerUC.ascx" TagName="DateTimePickerUC" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <title><%= TITLE_BIDTRANSACTION %></title>
    <script type="text/javascript" src="../Scripts/BidTransaction.js"></script>
</head>
<body>
<form id="frmBidTransaction" runat="server">
    <input type="hidden" id="hdSearch" runat="server" value="S" />
    <input type="hidden" id="hdOfferType" runat="server" />
    <input type="hidden" id="hdRevision" runat="server" />
    <input type="hidden" id="hdValidPan" runat="server" value="N" />
    <input type="hidden" id="hdBack" runat="server" value="N" />
    <input type="hidden" id="hdPage" runat="server" />
    <input type="hidden" id="hdSelectedCatgry" runat="server" />
    <input type="hidden" id="hdChangedCatgry" runat="server" />
    <asp:ScriptManager ID="smBidTransaction" runat="server" />

    <h3><%= TITLE_BIDTRANSACTION %></h3>
    <asp:ValidationSummary ID="vsTransaction" runat="server" ForeColor="Red" />
    <asp:Label ID="lblErrorMsg" runat="server" ForeColor="Red" />

    <table>
    <tr><td valign="top">

    <table id="tbClientId" runat="server" visible="false">
        <tr>
            <td colspan="2">
                <asp:CheckBox ID="chkWalkinClient" runat="server" Text="Walk-in Client" AutoPostBack="true" OnCheckedChanged="WalkinClient_CheckChanged" />
                <asp:CheckBox ID="chkExternalApp" runat="server" Text="External Application" AutoPostBack="true" OnCheckedChanged="ExternalApplication_CheckChanged" />
            </td>
            <td><ft:FTWebLiteral ID="FTWebLiteral1" runat="server" Text="Application Number" /></td>
            <td id="dvApplicationNo" runat="server"><asp:TextBox ID="txtApplicationNo" runat="server" Enabled="false" /></td>
        </tr>
        <tr id="trWalkInDetails" runat="server" visible="false">
            <td><ft:FTWebLiteral ID="FTWebLiteral2" runat="server" Text="Walk-in Client" /></td>
            <td><ft:FTWebLabel ID="search" runat="server" Text="Search By:" />
                <asp:DropDownList ID="ddlSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSearch_OnSelectedIndexChanged">
                    <asp:ListItem Value="S">Enter DP and Beneficiary</asp:ListItem>
                    <asp:ListItem Value="P">PAN No</asp:ListItem>
                    <asp:ListItem Value="B">Beneficiary Id</asp:ListItem>
                </asp:DropDownList></td>
            <td><asp:Label ID="lblSearchText" runat="server" /></td>
            <td><asp:TextBox ID="txtSearchText" runat="server" Visible="false" />
                <ft:FTWebButton ID="btnSearchWalkinClient" runat="server" Text="Search" Visible="false" CausesValidation="false" OnClick="btnSearchWalkinClient_Click" /></td>
        </tr>
        <tr>
            <td colspan="4">
                <uc:ClientIdUC ID="ClientIdSearchUC" runat="server" />
                <ft:FTWebButton ID="btnGo" runat="server" Text="Go" CausesValidation="false" OnClick="btnGo_Click" />
            </td>
        </tr>
    </table>

    <div id="dvClientDetails" runat="server">
    <table>
        <tr>
            <td><ft:FTWebLabel ID="FTWebLabel1" runat="server" Text="Category:" /></td>
            <td colspan="3"><asp:DropDownList ID="ddlIPOCategory" runat="server" AutoPostBack="true" OnSelectedIndexChanged="IPOCategory_OnSelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td id="tdDPBenefLabel1" runat="server"><%= strDPBenefLabel1 %>:</td>
            <td>
                <asp:DropDownList ID="ddlDPId" runat="server" />
                <uc:DPSearchUC ID="DPSearchUC" runat="server" Visible="false" />
                <asp:TextBox ID="txtBeneficiaryId_R" runat="server" Visible="false" />
                <asp:DropDownList ID="ddlBeneficiaryId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBeneficiaryId_OnSelectedIndexChanged" />
                <asp:TextBox ID="txtSearchBeneficiaryId" runat="server" Visible="false" MaxLength="16" />
            </td>
            <td id="tdlblBeneficiaryId" runat="server"><%= strDPBenefLabel2 %>:</td>
            <td>
                <asp:TextBox ID="txtBeneficiaryId" runat="server" Visible="false" MaxLength="16" />
                <uc:DPSearchUC ID="DPSearchUC1" runat="server" Visible="false" />
                <asp:TextBox ID="txtDPId" runat="server" Enabled="false" />
            </td>
        </tr>
        <tr>
            <td><ft:FTWebLabel ID="FTWebLabel2" runat="server" Text="Client Type:" /></td>
            <td><asp:DropDownList ID="ddlClientType" runat="server" />
                <asp:HiddenField ID="hidClientType" runat="server" /></td>
            <td><ft:FTWebLabel ID="FTWebLabel3" runat="server" Text="Client Name:" /></td>
            <td><asp:TextBox ID="txtClientName" runat="server" /></td>
        </tr>
        <tr>
            <td><ft:FTWebLabel ID="FTWebLabel4" runat="server" Text="Broker:" /></td>
            <td colspan="3"><asp:TextBox ID="txtBroker" runat="server" /></td>
        </tr>
        <tr id="trPanNo" runat="server">
            <td id="tdPanNo" runat="server"><ft:FTWebLabel ID="FTWebLabel5" runat="server" Text="PAN No:" /></td>
            <td><asp:TextBox ID="txtPanNo" runat="server" MaxLength="10" />
                <asp:Image ID="imgPan" runat="server" Visible="false" />
                <asp:LinkButton ID="lnkPANCardSite" runat="server" Text="Verify PAN" CausesValidation="false" /></td>
            <td><ft:FTWebLabel ID="FTWebLabel6" runat="server" Text="Sub Broker:" /></td>
            <td><asp:TextBox ID="txtSubBroker" runat="server" /></td>
        </tr>
        <tr>
            <td><ft:FTWebLabel ID="FTWebLabel7" runat="server" Text="Address:" /></td>
            <td><asp:TextBox ID="txtAddress" runat="server" /></td>
            <td><ft:FTWebLabel ID="FTWebLabel8" runat="server" Text="Custodian Code:" /></td>
            <td><asp:TextBox ID="txtIPOCustodianCode" runat="server" Visible="false" />
                <asp:DropDownList ID="ddlIPOCustodianCode" runat="server" AppendDataBoundItems="true">
                    <asp:ListItem Value="0">Select</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
        <tr>
            <td><ft:FTWebLabel ID="FTWebLabel19" runat="server" Text="UCC:" Visible="false" /></td>
            <td><asp:Label ID="lblUCC" runat="server" Visible="false" /></td>
            <td><ft:FTWebLabel ID="lblExchange" runat="server" Text="Exchange:" Visible="false" /></td>
            <td><asp:DropDownList ID="ddlExchange" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlExchange_OnSelectedIndexChanged">
                    <asp:ListItem Value="1">NSE</asp:ListItem>
                    <asp:ListItem Value="3">BSE</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
    </table>
    </div>

    <div id="dvApplicationEntry" runat="server">
        <div id="dvBidType" runat="server">
            <table id="tblBidTypes" runat="server">
                <tr>
                    <td><ft:FTWebLiteral ID="FTWebLiteral3" runat="server" Text="Bid Type:" /></td>
                    <td><asp:RadioButtonList ID="rblBidType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="BidType_SelectionChanged">
                            <asp:ListItem Value="1" Selected="True">Normal</asp:ListItem>
                            <asp:ListItem Value="2">Cut-Off</asp:ListItem>
                            <asp:ListItem Value="3">Partial</asp:ListItem>
                        </asp:RadioButtonList></td>
                    <td><ft:FTWebLabel ID="FTWebLabel9" runat="server" Text="Best Bid Amount:" /></td>
                    <td><asp:Label ID="lblBestBidAmt" runat="server" /></td>
                </tr>
            </table>
        </div>
        <table id="tblTrans" runat="server" border="1" cellspacing="0" cellpadding="3">
            <tr>
                <th id="tdBid" runat="server"><ft:FTWebLiteral ID="bid" runat="server" Text="Bid" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral37" runat="server" Text="No. of Lots" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral38" runat="server" Text="Quantity" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral39" runat="server" Text="Price (Rs.)" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral40" runat="server" Text="Amount (Rs.)" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral44" runat="server" Text="Payable (Rs.)" /></th>
            </tr>
            <tr id="trBid1" runat="server">
                <td id="tdBid1" runat="server"><ft:FTWebLiteral ID="FTWebLiteral41" runat="server" Text="1" /></td>
                <td><asp:TextBox ID="txtQty1" runat="server" AutoPostBack="true" OnTextChanged="txtQuantity1_Changed" /></td>
                <td><asp:Label ID="txtQuantity1" runat="server" /></td>
                <td><asp:TextBox ID="txtPrice1" runat="server" AutoPostBack="true" OnTextChanged="txtPrice1_Changed" /></td>
                <td><asp:Label ID="txtAmt1" runat="server" /></td>
                <td><asp:Label ID="txtPayableAmt1" runat="server" /></td>
            </tr>
            <tr id="trBid2" runat="server">
                <td><ft:FTWebLiteral ID="FTWebLiteral42" runat="server" Text="2" /></td>
                <td><asp:TextBox ID="txtQty2" runat="server" AutoPostBack="true" OnTextChanged="txtQuantity2_Changed" /></td>
                <td><asp:Label ID="txtQuantity2" runat="server" /></td>
                <td><asp:TextBox ID="txtPrice2" runat="server" AutoPostBack="true" OnTextChanged="txtPrice2_Changed" /></td>
                <td><asp:Label ID="txtAmt2" runat="server" /></td>
                <td><asp:Label ID="txtPayableAmt2" runat="server" /></td>
            </tr>
            <tr id="trBid3" runat="server">
                <td><ft:FTWebLiteral ID="FTWebLiteral43" runat="server" Text="3" /></td>
                <td><asp:TextBox ID="txtQty3" runat="server" AutoPostBack="true" OnTextChanged="txtQuantity3_Changed" /></td>
                <td><asp:Label ID="txtQuantity3" runat="server" /></td>
                <td><asp:TextBox ID="txtPrice3" runat="server" AutoPostBack="true" OnTextChanged="txtPrice3_Changed" /></td>
                <td><asp:Label ID="txtAmt3" runat="server" /></td>
                <td><asp:Label ID="txtPayableAmt3" runat="server" /></td>
            </tr>
        </table>
    </div>

    <div id="dvPaymentMode" runat="server">
        <ft:FTWebLiteral ID="FTWebLiteral4" runat="server" Text="Payment Mode:" />
        <asp:RadioButtonList ID="rblPaymentMode" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem Value="1" Selected="True">Payment Gateway</asp:ListItem>
            <asp:ListItem Value="2">Cheque</asp:ListItem>
            <asp:ListItem Value="3">ASBA</asp:ListItem>
        </asp:RadioButtonList>
    </div>
    <div id="dvPaymentDetails" runat="server">
    <table>
        <tr>
            <td id="tdAvailAmtIPO" runat="server"><ft:FTWebLabel ID="FTWebLabel10" runat="server" Text="Avail Amt:" /></td>
            <td id="tdLblAvailAmt" runat="server"><asp:Label ID="lblAvailAmt" runat="server" />
                <ft:FTWebButton ID="btRefresh" runat="server" Text="Refresh" CausesValidation="false" OnClick="btnRefresh_Click" /></td>
        </tr>
        <tr>
            <td><ft:FTWebLabel ID="FTWebLabel11" runat="server" Text="Margin Payable:" /></td>
            <td><asp:Label ID="lblMarginPay" runat="server" /></td>
            <td><ft:FTWebLabel ID="FTWebLabel18" runat="server" Text="Payable Amount:" /></td>
            <td><asp:Label ID="lblPayableAmt" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="6"><asp:Label ID="lblIPOAvailAmtMsg" runat="server" /></td>
        </tr>
        <tr id="trMICR" runat="server">
            <td id="tdChequeNo" runat="server"><ft:FTWebLabel ID="FTWebLabel12" runat="server" Text="Cheque No:" /></td>
            <td id="tdTxtChequeNo" runat="server"><asp:TextBox ID="txtChequeNo" runat="server" MaxLength="6" /></td>
            <td id="tdChequeDate" runat="server"><ft:FTWebLabel ID="FTWebLabel14" runat="server" Text="Cheque Date:" /></td>
            <td id="tdTxtChequeDate" runat="server"><uc:DateTimePickerUC ID="txtChequeDate" runat="server" /></td>
            <td id="tdMICRNo" runat="server"><ft:FTWebLabel ID="FTWebLabel13" runat="server" Text="MICR No:" /></td>
            <td id="tdTxtMICRNo" runat="server"><asp:TextBox ID="txtMICRNo" runat="server" MaxLength="9" /></td>
        </tr>
        <tr id="trDrawnOnBank" runat="server">
            <td><ft:FTWebLabel ID="FTWebLabel20" runat="server" Text="Drawn on Bank:" /></td>
            <td colspan="5"><asp:DropDownList ID="ddlBank" runat="server" /></td>
        </tr>
        <tr id="trASBAline1" runat="server">
            <td id="td1" runat="server"><ft:FTWebLabel ID="FTWebLabel15" runat="server" Text="ASBA Bank:" /></td>
            <td id="td2" runat="server"><asp:DropDownList ID="ddlASBABank" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlASBABank_SelectedIndexChanged" /></td>
            <td id="td3" runat="server"><ft:FTWebLabel ID="FTWebLabel23" runat="server" Text="Location:" /></td>
            <td id="td4" runat="server"><asp:DropDownList ID="ddlASBALocation" runat="server">
                    <asp:ListItem Value="-1">Select</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
        <tr id="trASBAline2" runat="server">
            <td id="td7" runat="server"><ft:FTWebLabel ID="FTWebLabel22" runat="server" Text="Account No:" /></td>
            <td id="td8" runat="server"><asp:TextBox ID="txtASBAAccountNo" runat="server" /></td>
            <td id="tdASBAASBABranchlbl" runat="server"><ft:FTWebLabel ID="FTWebLabel21" runat="server" Text="Branch Name:" /></td>
            <td id="tdASBAASBABranchVal" runat="server"><asp:TextBox ID="txtASBABranchName" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="6"><ft:FTWebLinkButton ID="lnkPG" runat="server" Text="Pay through Payment Gateway" CausesValidation="false" OnClick="lnkPG_Click" /></td>
        </tr>
    </table>
    </div>

    <p>
        <ft:FTWebCheckBox ID="chkAgree" runat="server" Text="I Agree to the" />
        <a href="<%= ResolveUrl("~/Files/" + System.IO.Path.GetFileName(strTNCUrl)) %>" target="_blank"><ft:FTWebLiteral ID="tnc" runat="server" Text="Terms and Conditions" /></a>
    </p>
    <p>
        <ft:FTWebButton ID="btnBid" runat="server" Text="Bid" CausesValidation="false" OnClick="btnBid_Click" />
        <ft:FTWebButton ID="btnBack" runat="server" Text="Back" CausesValidation="false" OnClick="btnBack_Click" />
        <ft:FTWebButton ID="btnClear" runat="server" Text="Clear" CausesValidation="false" OnClick="btnClear_Click" />
    </p>
    <input type="hidden" id="hdnWalkinClient" runat="server" value="N" />
    <input type="hidden" id="hdnIPOCode" runat="server" />
    <input type="hidden" id="hdnApplicationNo" runat="server" />
    <input type="hidden" id="hdnBidMode" runat="server" />
    <input type="hidden" id="hdnConfirm" runat="server" />
    <input type="hidden" id="hdnODINUser" runat="server" />
    <input type="hidden" id="hdnRetDiscountFlag" runat="server" />
    <input type="hidden" id="hdnNIBDiscountFlag" runat="server" />
    <input type="hidden" id="hdnQIBDiscountFlag" runat="server" />
    <input type="hidden" id="hdnEMPDiscountFlag" runat="server" />
    <input type="hidden" id="hdnNonCustDiscountFlag" runat="server" />
    <input type="hidden" id="hdnPrevPayMode" runat="server" />
    <input type="hidden" id="hdnPGRefNo" runat="server" />
    <input type="hidden" id="hdnPrevMgnPay" runat="server" />
    <input type="hidden" id="hdnMaxBidValue" runat="server" />
    <input type="hidden" id="hdnRetMarginFlag" runat="server" />
    <input type="hidden" id="hdnNIBMarginFlag" runat="server" />
    <input type="hidden" id="hdnQIBMarginFlag" runat="server" />
    <input type="hidden" id="hdnEMPMarginFlag" runat="server" />
    <input type="hidden" id="hdnNonCustMarginFlag" runat="server" />
    <input type="hidden" id="hdnModifyFlag" runat="server" />
    <input type="hidden" id="hdnQtyModifyFlag" runat="server" />
    <input type="hidden" id="hdnPriceModifyFlag" runat="server" />
    <input type="hidden" id="hdnPrevQty" runat="server" />
    <input type="hidden" id="hdnPrevPrice" runat="server" />
    <input type="hidden" id="hdnRevNo" runat="server" />
    <input type="hidden" id="hdBidStatus" runat="server" />
    <div id="dvDisclaimer" runat="server">
        <small>Bids are subject to the offer document and to allotment by the registrar.</small>
    </div>

    </td>
    <td valign="top">

    <div id="dvIPO" runat="server">
        <b><ft:FTWebLiteral ID="FTWebLiteral5" runat="server" Text="Offer" /></b>
        <table>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral101" runat="server" Text="Offer Type:" /></td><td><asp:Label ID="lblOfferType1" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral6" runat="server" Text="Name:" /></td><td><asp:Label ID="lblIPOName1" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral23" runat="server" Text="Face Value:" /></td><td><asp:Label ID="lblFaceValue" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral24" runat="server" Text="Min Lot:" /></td><td><asp:Label ID="lblMinLot" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral11" runat="server" Text="Tick Size:" /></td><td><asp:Label ID="lblTickSize" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral12" runat="server" Text="Market Lot:" /></td><td><asp:Label ID="lblMktLot" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral109" runat="server" Text="Floor Price:" /></td><td><asp:Label ID="lblFloorRs" runat="server" Text="Rs." /> <asp:Label ID="lblFloorPrice" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral100" runat="server" Text="Cap Price:" /></td><td><asp:Label ID="lblCapRs" runat="server" Text="Rs." /> <asp:Label ID="lblCapPrice" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral7" runat="server" Text="Start Date:" /></td><td><asp:Label ID="lblStartDate" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral8" runat="server" Text="End Date:" /></td><td><asp:Label ID="lblEndDate" runat="server" /></td></tr>
            <tr><td><ft:FTWebLiteral ID="FTWebLiteral22" runat="server" Text="Partial Price:" /></td><td><asp:Label ID="lblPartial" runat="server" /></td></tr>
        </table>
        <ft:FTWebLinkButton ID="lnlViewDetails" runat="server" Text="View Details" CausesValidation="false" OnClientClick="document.getElementById('pnlIPODetails').style.display='block';return false;" />
        <ft:FTWebLinkButton ID="lnkHide" runat="server" Text="Hide" CausesValidation="false" OnClientClick="document.getElementById('pnlIPODetails').style.display='none';return false;" />
    </div>

    <div id="dvCalculator" runat="server">
        <p><b><ft:FTWebLiteral ID="FTWebLiteral13" runat="server" Text="Investment Calculator" /></b></p>
        <ft:FTWebLabel ID="lblInvestmentAmt" runat="server" Text="Investment Amount:" />
        <asp:TextBox ID="txtInvstAmt" runat="server" AutoPostBack="true" OnTextChanged="txtInvstAmt_Changed" /><br />
        <ft:FTWebLabel ID="lblPrice" runat="server" Text="Price:" />
        <asp:TextBox ID="txtCalcPrice" runat="server" AutoPostBack="true" OnTextChanged="txtCalcPrice_Changed" />
        <ft:FTWebButton ID="btnCalcLots" runat="server" Text="Calculate" CausesValidation="false" /><br />
        <ft:FTWebLabel ID="lblResutLots" runat="server" />
        <ft:FTWebLabel ID="lblResutQty" runat="server" />
    </div>

    </td></tr>
    </table>

    <asp:Panel ID="pnlIPODetails" runat="server">
        <b><ft:FTWebLiteral ID="ipodetails" runat="server" Text="Offer Details" /></b>
        <table border="1" cellspacing="0" cellpadding="3">
            <tr><th colspan="4"><ft:FTWebLiteral ID="FTWebLiteral36" runat="server" Text="General" /></th></tr>
            <tr>
                <td><ft:FTWebLiteral ID="FTWebLiteral14" runat="server" Text="Name" /></td><td><asp:Label ID="lblIPOName" runat="server" /></td>
                <td><ft:FTWebLiteral ID="FTWebLitera102" runat="server" Text="Offer Type" /></td><td><asp:Label ID="lblOfferType2" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLiteral ID="FTWebLiteral15" runat="server" Text="Code" /></td><td><asp:Label ID="lblIPOCode" runat="server" /></td>
                <td><ft:FTWebLiteral ID="FTWebLiteral16" runat="server" Text="NSE Code" /></td><td><asp:Label ID="lblNSECode" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLiteral ID="FTWebLiteral17" runat="server" Text="BSE Code" /></td><td colspan="3"><asp:Label ID="lblBSECode" runat="server" /></td>
            </tr>
            <tr id="trClientRegistrar" runat="server">
                <td><ft:FTWebLiteral ID="FTWebLiteral18" runat="server" Text="Rating" /></td><td><asp:Label ID="lblIPORating" runat="server" /></td>
                <td><ft:FTWebLiteral ID="FTWebLiteral19" runat="server" Text="Rating Agency" /></td><td><asp:Label ID="lblRatingAgency" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLiteral ID="FTWebLiteral20" runat="server" Text="Registrar" /></td><td><asp:Label ID="lblRegistrar" runat="server" /></td>
                <td><ft:FTWebLiteral ID="FTWebLiteral21" runat="server" Text="Offer Kind" /></td><td><asp:Label ID="lblIPOType" runat="server" /></td>
            </tr>
        </table>
        <table border="1" cellspacing="0" cellpadding="3">
            <tr>
                <th></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral31" runat="server" Text="Retail" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral32" runat="server" Text="NIB" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral33" runat="server" Text="QIB" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral34" runat="server" Text="Employee" /></th>
                <th><ft:FTWebLiteral ID="FTWebLiteral9" runat="server" Text="Non-Custodian" /></th>
            </tr>
            <tr>
                <td><ft:FTWebLabel ID="lblMarginApplicable" runat="server" Text="Margin" /></td>
                <td><ft:FTWebLabel ID="lblMarginRetail" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMarginNIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMarginQIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMarginEMP" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMarginNonCust" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLabel ID="lblDiscount" runat="server" Text="Discount" /></td>
                <td><ft:FTWebLabel ID="lblDiscountRetail" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblDiscountNIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblDiscountQIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblDiscountEMP" runat="server" /></td>
                <td></td>
            </tr>
            <tr>
                <td><ft:FTWebLabel ID="FTWebLabel16" runat="server" Text="Max Bid Amount" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidAmtRetail" runat="server" /></td>
                <td></td>
                <td></td>
                <td><ft:FTWebLabel ID="lblMaxBidAmtEMP" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidAmtNonCust" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLabel ID="FTWebLabel17" runat="server" Text="Max Bid Qty" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidQtyRetail" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidQtyNIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidQtyQIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidQtyEMP" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMaxBidQtyNonCust" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLiteral ID="FTWebLiteral" runat="server" Text="Min Bid Amount" /></td>
                <td></td>
                <td><ft:FTWebLabel ID="lblMinAmtNIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblMinAmtQIB" runat="server" /></td>
                <td></td>
                <td><ft:FTWebLabel ID="lblMinAmtNonCust" runat="server" /></td>
            </tr>
            <tr>
                <td><ft:FTWebLiteral ID="lblPartialPrice" runat="server" Text="Partial Price" /></td>
                <td><ft:FTWebLabel ID="lblPartialRetail" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblPartialNIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblPartialQIB" runat="server" /></td>
                <td><ft:FTWebLabel ID="lblPartialEMP" runat="server" /></td>
                <td></td>
            </tr>
        </table>
    </asp:Panel>

    <asp:Panel ID="pnlDuplicatePAN" runat="server" style="position:fixed; top:30%; left:30%; background:#fff; border:1px solid #000; padding:10px;">
        <asp:Label ID="lblDuplicatePANMessage" runat="server" /><br />
        <asp:Button ID="btnDupPANOk" runat="server" Text="OK" CausesValidation="false" OnClick="btnDupPANOk_Click" />
        <asp:Button ID="btnDupPANDetails" runat="server" Text="Details" CausesValidation="false" OnClick="btnDupPANDetails_Click" />
    </asp:Panel>

    <ft:FTWebRequiredFieldValidator ID="revClientName" runat="server" ControlToValidate="txtClientName" Display="None" EnableClientScript="false" ErrorMessage="Please enter Client Name" />
    <ft:FTWebRegularExpressionValidator ID="revPanNo" runat="server" ControlToValidate="txtPanNo" Display="None" EnableClientScript="false" ValidationExpression="[A-Za-z]{5}[0-9]{4}[A-Za-z]" ErrorMessage="Please enter a valid PAN No (e.g. ABCDE1234F)" />
    <ft:FTWebRequiredFieldValidator ID="rfvPanNo" runat="server" ControlToValidate="txtPanNo" Display="None" EnableClientScript="false" ErrorMessage="Please enter PAN No" />
    <ft:FTWebRequiredFieldValidator ID="rfvQty1" runat="server" ControlToValidate="txtQty1" Display="None" EnableClientScript="false" ErrorMessage="Please enter No. of Lots for Bid 1" />
    <ft:FTWebRegularExpressionValidator ID="revQty1" runat="server" ControlToValidate="txtQty1" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{1,9}" ErrorMessage="No. of Lots for Bid 1 must be a whole number" />
    <ft:FTWebRegularExpressionValidator ID="revQty2" runat="server" ControlToValidate="txtQty2" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{1,9}" ErrorMessage="No. of Lots for Bid 2 must be a whole number" />
    <ft:FTWebRegularExpressionValidator ID="revQty3" runat="server" ControlToValidate="txtQty3" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{1,9}" ErrorMessage="No. of Lots for Bid 3 must be a whole number" />
    <ft:FTWebRequiredFieldValidator ID="rfvPrice1" runat="server" ControlToValidate="txtPrice1" Display="None" EnableClientScript="false" ErrorMessage="Please enter Price for Bid 1" />
    <ft:FTWebRegularExpressionValidator ID="revPrice1" runat="server" ControlToValidate="txtPrice1" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{1,9}(\.[0-9]{1,2})?" ErrorMessage="Price for Bid 1 must be a number with up to 2 decimals" />
    <ft:FTWebRegularExpressionValidator ID="revPrice2" runat="server" ControlToValidate="txtPrice2" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{1,9}(\.[0-9]{1,2})?" ErrorMessage="Price for Bid 2 must be a number with up to 2 decimals" />
    <ft:FTWebRegularExpressionValidator ID="revPrice3" runat="server" ControlToValidate="txtPrice3" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{1,9}(\.[0-9]{1,2})?" ErrorMessage="Price for Bid 3 must be a number with up to 2 decimals" />
    <ft:FTWebRegularExpressionValidator ID="revApplicationNo" runat="server" ControlToValidate="txtApplicationNo" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{8}" ErrorMessage="Application No must be 8 digits" />
    <ft:FTWebRegularExpressionValidator ID="revChequeNo" runat="server" ControlToValidate="txtChequeNo" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{6}" ErrorMessage="Cheque No must be 6 digits" />
    <ft:FTWebRegularExpressionValidator ID="revMICRNo" runat="server" ControlToValidate="txtMICRNo" Display="None" EnableClientScript="false" ValidationExpression="[0-9]{9}" ErrorMessage="MICR No must be 9 digits" />
    <asp:CustomValidator ID="cvBidTransaction" runat="server" Display="None" EnableClientScript="false" OnServerValidate="cvTransaction_ServerValidate" ErrorMessage="Please correct the bid details" />

    <ajax:ModalPopupExtender ID="mpeIPO" runat="server" TargetControlID="lnlViewDetails" PopupControlID="pnlIPODetails" />
    <ajax:ModalPopupExtender ID="mpeDuplicatePAN" runat="server" TargetControlID="lblDuplicatePANMessage" PopupControlID="pnlDuplicatePAN" />
</form>
</body>
</html>
