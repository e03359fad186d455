/*
 * Runs the calculation and form-state logic of an IPO bid entry page, with all state held in its
 * web controls and hidden fields. GetBidDetails loads a saved bid from a Transaction into the
 * page. It also fills the client, DP and beneficiary fields, the payment details and up to three
 * bid rows, then locks the form. CalculateMarginAmount and CalculatePayableAmount read the per-row
 * amount, quantity and payable boxes and report the largest row as the page total. The checkbox
 * and category handlers reset dependent fields and re-run the enable/disable helpers. The category
 * margin and discount labels and their hidden flags must be filled before the margin calculation
 * runs, because it reads them for the selected category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FT;
using FT.IPOBL;
using FT.TradingBL;
using FT.GenericBL;
using FTWebControl;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{
    /// <summary>
    /// Computes the margin to pay for the selected IPO category over up to three bid rows and
    /// writes it to lblMarginPay, with the payable total in lblPayableAmt. It reads txtAmt1-3 and
    /// txtQuantity1-3, the category's margin and discount labels, and the hdn*MarginFlag /
    /// hdn*DiscountFlag hidden fields, all of which must be populated first.
    /// </summary>
    private void CalculateMarginAmount()
    {
        try
        {
            double dblFinalMarginAmount = 0, dblFinalDisCountAmt = 0;
            long lngMktLot = 0;
            CalculateBestBidAmount();
            lngMktLot =  CalculateBestBidQuantity();
            lngMktLot = lngMktLot * Convert.ToInt64(lblMktLot.Text); ;
            string strMarginOfferFigure = "0.00";
            string strDisCountOfferFigure = "0.00";
            double dblBestBidAmount = Convert.ToDouble(hdnMaxBidValue.Value);
            double dblBidAmt1 = 0, dblBidAmt2 = 0, dblBidAmt3 = 0;
            long lngQty1 = 0, lngQty2 = 0, lngQty3 = 0;
            // Each price box is parsed when non-empty; a non-numeric price throws here and sends
            // control to the catch, which blanks both result labels.
            if (txtPrice1.Text != "" && txtPrice1.Text != null)
                Convert.ToDouble(txtPrice1.Text);

            if (txtPrice2.Text != "" && txtPrice2.Text != null)
                Convert.ToDouble(txtPrice2.Text);

            if (txtPrice3.Text != "" && txtPrice3.Text != null)
                Convert.ToDouble(txtPrice3.Text);

            double dblQty1 = 0, dblQty2 = 0, dblQty3 = 0;

            // An empty amount or quantity box counts as zero for that row, so unused rows add
            // nothing; a non-numeric entry throws and ends in the catch.
            if (!string.IsNullOrEmpty(txtAmt1.Text))
                dblBidAmt1 = Convert.ToDouble(txtAmt1.Text);
            if (!string.IsNullOrEmpty(txtAmt2.Text))
                dblBidAmt2 = Convert.ToDouble(txtAmt2.Text);
            if (!string.IsNullOrEmpty(txtAmt3.Text))
                dblBidAmt3 = Convert.ToDouble(txtAmt3.Text);
            if (!string.IsNullOrEmpty(txtQuantity1.Text))
                lngQty1 = Convert.ToInt64(txtQuantity1.Text);
            if (!string.IsNullOrEmpty(txtQuantity2.Text))
                lngQty2 = Convert.ToInt64(txtQuantity2.Text);
            if (!string.IsNullOrEmpty(txtQuantity3.Text))
                lngQty3 = Convert.ToInt64(txtQuantity3.Text);

            double dblMaxValue = Convert.ToDouble(CalculatePayableAmount());

            if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Retail).ToString())
            {
                if (lblMarginRetail.Text.Contains("%"))
                    strMarginOfferFigure = lblMarginRetail.Text.Remove(lblMarginRetail.Text.Length - 1, 1);
                else
                    strMarginOfferFigure = lblMarginRetail.Text;
                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);

                //discount calculation
                if (lblDiscountRetail.Text.Contains("%"))
                    strDisCountOfferFigure = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                else
                    strDisCountOfferFigure = lblDiscountRetail.Text;
                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);
                dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
            }
            else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.NIB).ToString())
            {
                if (lblMarginNIB.Text.Contains("%"))
                    strMarginOfferFigure = lblMarginNIB.Text.Remove(lblMarginNIB.Text.Length - 1, 1);
                else
                    strMarginOfferFigure = lblMarginNIB.Text;
                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);

                //discount calculation
                if (lblDiscountNIB.Text.Contains("%"))
                    strDisCountOfferFigure = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                else
                    strDisCountOfferFigure = lblDiscountNIB.Text;
                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);
                dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
            }
            else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.QIB).ToString())
            {
                if (lblMarginQIB.Text.Contains("%"))
                    strMarginOfferFigure = lblMarginQIB.Text.Remove(lblMarginQIB.Text.Length - 1, 1);
                else
                    strMarginOfferFigure = lblMarginQIB.Text;

                //discount calculation
                if (lblDiscountQIB.Text.Contains("%"))
                    strDisCountOfferFigure = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                else
                    strDisCountOfferFigure = lblDiscountQIB.Text;

                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);
                dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
            }
            else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Employee).ToString())
            {
                if (lblMarginEMP.Text.Contains("%"))
                    strMarginOfferFigure = lblMarginEMP.Text.Remove(lblMarginEMP.Text.Length - 1, 1);
                else
                    strMarginOfferFigure = lblMarginEMP.Text;
                //discount calculation
                if (lblDiscountEMP.Text.Contains("%"))
                    strDisCountOfferFigure = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                else
                    strDisCountOfferFigure = lblDiscountEMP.Text;
                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);
                dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
            }
            else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Non_Custodial).ToString())
            {
                // This category has no discount label, so its discount is fixed at zero and only
                // the margin applies.
                if (lblMarginNonCust.Text.Contains("%"))
                    strMarginOfferFigure = lblMarginNonCust.Text.Remove(lblMarginNonCust.Text.Length - 1, 1);
                else
                    strMarginOfferFigure = lblMarginNonCust.Text;
                 strDisCountOfferFigure = "0.00";
                dblFinalMarginAmount = Convert.ToDouble(strMarginOfferFigure);
                dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
            }

            // The condition is added to calculate PIR type IPO
            if ((hdnRetMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Retail).ToString())
             || (hdnNIBMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.NIB).ToString())
             || (hdnQIBMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.QIB).ToString())
             || (hdnEMPMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Employee).ToString())
             || (hdnNonCustMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Non_Custodial).ToString()))

            {
                dblQty1 = (dblBidAmt1 * dblFinalMarginAmount) / 100;
                dblQty2 = (dblBidAmt2 * dblFinalMarginAmount) / 100;
                dblQty3 = (dblBidAmt3 * dblFinalMarginAmount) / 100;
            }
            else
            {
                dblQty1 = lngQty1 * dblFinalMarginAmount;
                dblQty2 = lngQty2 * dblFinalMarginAmount;
                dblQty3 = lngQty3 * dblFinalMarginAmount;
            }

            // PIR type IPO
            if (dblQty1 != 0 || dblQty2 != 0 || dblQty3 != 0)
            {
                if ((hdnRetDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Retail).ToString()) ||
                    (hdnNIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.NIB).ToString()) ||
                    (hdnQIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.QIB).ToString()) ||
                    (hdnEMPDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Employee).ToString()) ||
                    (hdnNonCustDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Non_Custodial).ToString()))
                {
                    dblQty1 = dblQty1 - ((dblQty1 * dblFinalDisCountAmt) / 100);
                    dblQty2 = dblQty2 - ((dblQty2 * dblFinalDisCountAmt) / 100);
                    dblQty3 = dblQty3 - ((dblQty3 * dblFinalDisCountAmt) / 100);
                }
                else
                {
                    dblQty1 = dblQty1 - (lngQty1 * dblFinalDisCountAmt);
                    dblQty2 = dblQty2 - (lngQty2 * dblFinalDisCountAmt);
                    dblQty3 = dblQty3 - (lngQty3 * dblFinalDisCountAmt);
                }
            }

            // The margin to pay is the largest of the three row margins, not their sum. It is
            // shown without fixed formatting, while the payable total is recomputed from the
            // payable boxes.
            dblFinalMarginAmount = dblQty1 > dblQty2 ? (dblQty1 > dblQty3 ? dblQty1 : dblQty3) : (dblQty2 > dblQty3 ? dblQty2 : dblQty3);

            lblMarginPay.Text = dblFinalMarginAmount.ToString();
            lblPayableAmt.Text = CalculatePayableAmount();
        }
        catch (Exception exp)
        {
            // Any conversion failure above ends here and leaves both labels empty, so no partial
            // figure is displayed.
            lblMarginPay.Text = string.Empty;
            lblPayableAmt.Text = string.Empty;
        }
    }

    /// <summary>
    /// Returns the largest of the three payable boxes as a "0.00" string, treating an empty box as
    /// 0. For 4900, 9800 and an empty third box it returns "9800.00". A non-numeric box throws to
    /// the caller, and the callers in this class catch it.
    /// </summary>
    private string CalculatePayableAmount()
    {
        double dblAmt1 = 0, dblAmt2 = 0, dblAmt3 = 0;

        if (txtPayableAmt1.Text != string.Empty)
            dblAmt1 = Convert.ToDouble(txtPayableAmt1.Text);

        if (txtPayableAmt2.Text != string.Empty)
            dblAmt2 = Convert.ToDouble(txtPayableAmt2.Text);

        if (txtPayableAmt3.Text != string.Empty)
            dblAmt3 = Convert.ToDouble(txtPayableAmt3.Text);

        // Nested comparison picks the maximum of the three values; on a tie the result is the same
        // value whichever branch is taken.
        double dblFinalPayableAmount = dblAmt1 > dblAmt2 ? (dblAmt1 > dblAmt3 ? dblAmt1 : dblAmt3) : (dblAmt2 > dblAmt3 ? dblAmt2 : dblAmt3);
        return dblFinalPayableAmount.ToString("0.00");
    }

    /// <summary>
    /// Toggles the external-application option. Payment fields are re-evaluated first, then the
    /// application number box is enabled only while the checkbox is ticked.
    /// </summary>
    protected void ExternalApplication_CheckChanged(object sender, EventArgs e)
    {
        EnableDisablePaymentFields();

        if (chkExternalApp.Checked)
            txtApplicationNo.Enabled = true;
        else
            txtApplicationNo.Enabled = false;

        // The application number is cleared on every toggle, so a number typed under one mode
        // never carries into the other.
        txtApplicationNo.Text = string.Empty;
    }

    /// <summary>
    /// Switches the form between walk-in and registered client entry. It resets the DP and
    /// beneficiary inputs, shows or hides the client search and walk-in details, and finally clears
    /// the client identity fields. Exceptions are logged and not rethrown, so the page can be left
    /// partly switched.
    /// </summary>
    protected void WalkinClient_CheckChanged(object sender, EventArgs e)
    {
        try
        {
            lblErrorMsg.Text = string.Empty;
            ddlClientType.Enabled = true;
            // The DP list is rebuilt with a single "Select" entry in both modes, so no DP chosen
            // for the previous client survives the switch.
            ddlDPId.Items.Clear();
            ListItem li2 = new ListItem("Select", "Select");
            ddlDPId.Items.Add(li2);
            ddlDPId.SelectedIndex = 0;

            txtDPId.Text = string.Empty;

            // A walk-in bid is forced to be an external application: the checkbox is ticked and
            // locked, and the application number box is opened and emptied.
            if (chkWalkinClient.Checked)
            {
                hdnWalkinClient.Value = "Y";
                chkExternalApp.Checked = true;
                chkExternalApp.Enabled = false;
                txtApplicationNo.Enabled = true;
                txtApplicationNo.Text = string.Empty;

                // With no group id on the logged-in user, only the client id box and caption are
                // hidden. Otherwise the whole search control is hidden through Hide.
                if (FT.SessionManager.GetLoggedinUser.GroupId == string.Empty)
                {
                    ClientIdSearchUC.ClientIdControl.Visible = false;
                    ClientIdSearchUC.ClientIdCaption.Visible = false;
                }
                else
                    ClientIdSearchUC.Hide = true;

                // Walk-in mode selects the second group entry, and registered mode below resets to
                // the first. The Go button is hidden because there is no registered client to look
                // up.
                ClientIdSearchUC.GroupIdControl.SelectedIndex = 1;
                btnGo.Visible = false;
                txtChequeDate.TodayDate = "Y";

                // Walk-in client types are bound before the walk-in details row is shown. The
                // search selector is reset to "S" with its text hidden, and the PAN is marked not
                // validated.
                BindClienttypeForWalkIn();
                trWalkInDetails.Visible = true;

                // Clear Search text
                ddlSearch.SelectedValue = "S";
                lblSearchText.Text = string.Empty;
                txtSearchText.Visible = false;
                hdValidPan.Value = "N";

                // The walk-in DP picker and the free-text beneficiary id are opened and emptied
                // for manual entry.
                DPSearchUC.DP = string.Empty;
                DPSearchUC.Enabled = true;
                txtBeneficiaryId.Enabled = true;
                txtBeneficiaryId.Text = string.Empty;
            }
            else
            {
                // Registered mode reverses the walk-in settings. The external-application checkbox
                // is unlocked and unticked, and the application number is closed.
                hdnWalkinClient.Value = "N";
                chkExternalApp.Checked = false;
                chkExternalApp.Enabled = true;
                txtApplicationNo.Enabled = false;
                txtApplicationNo.Text = string.Empty;

                ClientIdSearchUC.Hide = false;

                btnGo.Visible = true;
                txtChequeDate.TodayDate = "N";
                // Payment mode goes back to its first option only when leaving walk-in mode.
                rblPaymentMode.SelectedIndex = 0;


                ClientIdSearchUC.GroupIdControl.SelectedIndex = 0;
                ClientIdSearchUC.ClientIdControl.Visible = true;
                ClientIdSearchUC.ClientIdCaption.Visible = true;

                trWalkInDetails.Visible = false;

                tdlblBeneficiaryId.Visible = true;
                txtSearchBeneficiaryId.Visible = false;
                txtBeneficiaryId_R.Visible = false;

                // The beneficiary list keeps just a "Select" placeholder valued "-1" until a
                // registered client is loaded.
                ddlBeneficiaryId.Items.Clear();
                ddlBeneficiaryId.Items.Add(new ListItem("Select", "-1"));

                DPSearchUC1.DP = string.Empty;
                DPSearchUC1.Visible = false;
            }

            btnSearchWalkinClient.Visible = false;

            ClientIdSearchUC.ClientIdControl.Text = string.Empty;
            ClientIdSearchUC.TextFocus = "Y";

            // Field enabling is skipped when hdBack is "Y", so state restored on returning to the
            // page is not overwritten.
            if (hdBack.Value != "Y")
            {
                EnableDisableFields();
            }

            // Identity fields are cleared last, after the mode-specific visibility changes.
            ClearFields();
        }
        catch (Exception exp)
        {
            ErrorLog.WriteLog("frmBidTransactionNew.aspx", "WalkinClient_CheckChanged", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exp);
        }
    }

    /// <summary>
    /// Handles a change of IPO category. Client types are rebound, then every bid-row input and
    /// total is cleared, because margin and discount rules differ by category and old figures would
    /// be stale. The category details are reloaded afterward.
    /// </summary>
    protected void IPOCategory_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        BindMappedClientType();

        txtQty1.Text = string.Empty;
        txtQty2.Text = string.Empty;
        txtQty3.Text = string.Empty;

        txtQuantity1.Text = string.Empty;
        txtQuantity2.Text = string.Empty;
        txtQuantity3.Text = string.Empty;
        txtAmt1.Text = string.Empty;
        txtAmt2.Text = string.Empty;
        txtAmt3.Text = string.Empty;
        hdnMaxBidValue.Value = "0.00";
        txtPayableAmt1.Text = string.Empty;
        txtPayableAmt2.Text = string.Empty;
        txtPayableAmt3.Text = string.Empty;
        hdnMaxBidValue.Value = "0.00";
        lblMarginPay.Text = string.Empty;
        lblPayableAmt.Text = string.Empty;
        lblBestBidAmt.Text = string.Empty;

        // Category details are rebound only when the broker-specific lookup succeeds; otherwise
        // the previous category labels stay in place.
        FT.IPOBL.IPO objIPO = new FT.IPOBL.IPO(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
        var response = objIPO.GetIPOBrokerSpecificDetails(hdnIPOCode.Value);
        if (response.ResponseStatus)
        {
            BindCategryDetails(ddlIPOCategory.SelectedValue.ToString(), objIPO);
        }
        // Payment fields and investment data are refreshed after the category details, so they see
        // the new category.
        EnableDisablePaymentFields();

        FillInvestData();

        // A fixed-price IPO uses only the first bid row at the floor price. The second and third
        // lot boxes and all price boxes are disabled, and the other rows are emptied.
        if (lblIPOType.Text == "Fixed")
        {
            txtPrice1.Text = lblFloorPrice.Text;
            txtQty2.Text = string.Empty;
            txtQty3.Text = string.Empty;
            txtPrice2.Text = string.Empty;
            txtPrice3.Text = string.Empty;
            txtQty2.Enabled = false;
            txtQty3.Enabled = false;
            txtPrice1.Enabled = false;
            txtPrice2.Enabled = false;
            txtPrice3.Enabled = false;
        }
    }

    /// <summary>
    /// Empties the client identity fields, resets the custodian list to its first item and removes
    /// any error message.
    /// </summary>
    private void ClearFields()
    {
        txtClientName.Text = string.Empty;
        txtBroker.Text = string.Empty;
        txtPanNo.Text = string.Empty;
        txtSubBroker.Text = string.Empty;
        txtAddress.Text = string.Empty;
        ddlIPOCustodianCode.SelectedIndex = 0;
        lblErrorMsg.Text = "";
    }

    /// <summary>
    /// Fills the custodian drop-down from the first table returned by GetCustodian, with the
    /// custodian code as both text and value. The list is bound only when at least one row comes
    /// back. Errors are logged and the list keeps its previous items.
    /// </summary>
    private void BindIPOCustodianCode()
    {
        try
        {
            Custodian objCustodian = new Custodian(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

            var response = objCustodian.GetCustodian(string.Empty, "GET");

            if (response != null && response.ResponseDataset != null && response.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                ddlIPOCustodianCode.DataSource = response.ResponseDataset.Tables[0];
                ddlIPOCustodianCode.DataTextField = "sCustodianCode";
                ddlIPOCustodianCode.DataValueField = "sCustodianCode";
                ddlIPOCustodianCode.DataBind();
            }
        }
        catch (Exception exp)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindIPOCustodianCode", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exp);
        }
    }

    /// <summary>
    /// Loads a saved bid, identified by IPO code and application number, into the page. It fills
    /// client, category, payment and bid-row fields and the hidden "previous" values used for later
    /// comparison, then locks the form. In view mode it disables every control. On failure the
    /// error is logged and the form may be partly filled.
    /// </summary>
    private void GetBidDetails(string strIPOCode, string strApplicationNo, string strBidMode)
    {
        try
        {
            Transaction objTransaction = new Transaction(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            var response = objTransaction.GetTransactionDetails(strApplicationNo, strIPOCode,
                FT.SessionManager.GetLoggedinUser.UserInfo.OMConString,
                FT.SessionManager.GetLoggedinUser.UserInfo.PGWDBConString);

            // Nothing is loaded unless the transaction lookup reports success.
            if (response.ResponseStatus)
            {
                // The application number caption follows whether the saved bid was an external
                // application.
                if (!objTransaction.ExternalApplication)
                    FTWebLiteral1.Text = "Application Number";
                else
                    FTWebLiteral1.Text = "External Application Number";

                // Only admins get the saved group and client pushed into the search control.
                if (GenericConfigManager.IsAdminUser)
                {
                    ClientIdSearchUC.GroupId = objTransaction.User.GroupId;
                    ClientIdSearchUC.ClientId = objTransaction.User.ClientId;
                }

                ddlClientType.SelectedValue = objTransaction.User.ClientType;
                txtClientName.Text = objTransaction.User.FirstName + " " + objTransaction.User.LastName;
                // Margin and discount details for the saved category are loaded before that
                // category is selected and client types are bound. The discount and payable
                // calculations below read those labels.
                SetIPOMarginDetails(strIPOCode, objTransaction.User.IPOCategoryCode.ToString());
                ddlIPOCategory.SelectedValue = objTransaction.User.IPOCategoryCode.ToString();
                BindClientType(strIPOCode);

                if (objTransaction.User.ODINUser)
                    hdnODINUser.Value = "Y";
                else
                    hdnODINUser.Value = "N";

                // Manual clients show the saved broker code, while other clients have the broker
                // box left blank; both show the sub-broker.
                if (objTransaction.ManualClient)
                {
                    txtBroker.Text = objTransaction.User.BrokerCode;
                    txtSubBroker.Text = objTransaction.User.SubBrokerCode;
                }
                else
                {
                    txtBroker.Text = string.Empty;
                    txtSubBroker.Text = objTransaction.User.SubBrokerCode;
                }

                txtPanNo.Text = objTransaction.User.PAN;
                txtAddress.Text = objTransaction.User.Address1;

                // An empty saved custodian code leaves the drop-down at its current selection.
                if (objTransaction.User.CustodianCode != string.Empty)
                    ddlIPOCustodianCode.SelectedValue = objTransaction.User.CustodianCode;

                rblBidType.SelectedValue = objTransaction.BidType.ToString();

                hdnPrevPayMode.Value = objTransaction.PaymentMode.ToString();
                // For demat offers, the UCC and exchange list are bound before the exchange is
                // selected.
                if (hdOfferType.Value == ((int)Transaction.OfferType.Demat).ToString())
                {
                    BindUCC();
                    // A saved BSE exchange selects BSE. Any other value selects NSE.
                    if (objTransaction.Exchange == (int)IPOConstants.Exchange.BSECM)
                        ddlExchange.SelectedValue = ((int)IPOConstants.Exchange.BSECM).ToString();
                    else
                        ddlExchange.SelectedValue = ((int)IPOConstants.Exchange.NSECM).ToString();

                    // The exchange can be changed only when more than one exchange is listed and
                    // the bid status is "P"; in every other case it is locked.
                    if(ddlExchange.Items.Count > 1)
                    {
                        if (objTransaction.BidStatus == "P")
                        {
                            ddlExchange.Enabled = true;
                        }
                        else
                        {
                            ddlExchange.Enabled = false;
                        }
                    }
                    else
                    {
                        ddlExchange.Enabled = false;
                    }

                    lblUCC.Text = objTransaction.User.UCC;
                }

                // Cheque details are restored only for admins; for others the cheque fields keep
                // their current values.
                if (objTransaction.PaymentMode == Convert.ToInt32(IPOPaymentMode.Cheque))
                {
                    if (GenericConfigManager.IsAdminUser)
                    {
                        txtChequeNo.Text = objTransaction.ChequeNo;
                        txtMICRNo.Text = objTransaction.MICRCode;
                        ddlBank.SelectedValue = objTransaction.ChequeBranch;
                        txtChequeDate.Text = objTransaction.ChequeDate.ToString("dd-MM-yyyy");
                    }
                }
                else if (objTransaction.PaymentMode == Convert.ToInt32(IPOPaymentMode.ASBA))
                {
                    // The bank change handler is invoked directly with null arguments so the
                    // location list for the saved bank exists before the saved location is
                    // selected.
                    ddlASBABank.SelectedValue = objTransaction.ASBABankCode;

                    ddlASBABank_SelectedIndexChanged(null, null);
                    ddlASBALocation.SelectedValue = objTransaction.ASBALocationCode;

                    txtASBABranchName.Text = objTransaction.ASBABranchName;

                    txtASBAAccountNo.Text = objTransaction.ASBAAccountNo;

                    // If the saved bank or location could not be matched and the list still reads
                    // "-1", the IPO35 message is shown.
                    if (ddlASBABank.SelectedValue == "-1" || ddlASBALocation.SelectedValue == "-1")
                    {
                        string strMessage = "<br/><li>" + MsgManager.GetMsgCodeValue("IPO35");
                        ShowCustomizedErrorMessage(strMessage, this.Page, this.GetType());
                    }
                }
                else
                    hdnPGRefNo.Value = objTransaction.PGReferenceNo.ToString();

                // Non-admins get payment mode "1" here. Near the end of this method the mode is
                // set again from the saved payment mode.
                if (!GenericConfigManager.IsAdminUser)
                    rblPaymentMode.SelectedValue = "1";

                hdnRevNo.Value = objTransaction.RevisionNo.ToString();
                hdBidStatus.Value = objTransaction.BidStatus.ToString();
                txtQuantity1.Text = objTransaction.Quantity1.ToString();
                long TotQtyFirst = 0;
                // Saved quantities are in shares and the lot box holds lots, so shares are divided
                // by the market lot with integer division. For example, 50 shares with a lot of 10
                // give 5 lots.
                TotQtyFirst = objTransaction.Quantity1 / Convert.ToInt64(lblMktLot.Text);
                txtQty1.Text = TotQtyFirst.ToString();
                // hdnPrevQty and hdnPrevPrice build colon-terminated lists of the loaded rows,
                // such as "5:" and then "5:3:" once the second row is added.
                hdnPrevQty.Value = TotQtyFirst.ToString() + ":";
                txtPrice1.Text = objTransaction.Price1.ToString();
                hdnPrevPrice.Value = objTransaction.Price1.ToString() + ":";
                // Row amount = lots × price × market lot; for example, 5 × 100 × 10 = 5000.
                txtAmt1.Text = (Convert.ToInt32(txtQty1.Text) * Convert.ToDouble(txtPrice1.Text)
                    * Convert.ToInt32(lblMktLot.Text)).ToString();

                string strQuantity = string.Empty;
                double dblFinalDisCountAmt = 0;
                // discount calculation
                string strDisCountOfferFigure = "";
                string strDisCountType = "";



                // The discount label of the saved category sets both the figure and its type. A
                // trailing "%" gives type "1", a percentage of the price; otherwise type "2", an
                // amount per share. For a category outside these four the type stays empty and the
                // discount stays 0.
                if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Retail).ToString())
                {
                    if (lblDiscountRetail.Text.Contains("%"))
                    {
                        strDisCountOfferFigure = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                        strDisCountType = "1";// Percantage type
                    }
                    else
                    {
                        strDisCountOfferFigure = lblDiscountRetail.Text;
                        strDisCountType = "2";// Lumpsum type
                    }
                    dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
                }
                else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.QIB).ToString())
                {
                    if (lblDiscountQIB.Text.Contains("%"))
                    {
                        strDisCountOfferFigure = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                        strDisCountType = "1";
                    }
                    else
                    {
                        strDisCountOfferFigure = lblDiscountQIB.Text;
                        strDisCountType = "2";
                    }
                    dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
                }
                else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.NIB).ToString())
                {
                    if (lblDiscountNIB.Text.Contains("%"))
                    {
                        strDisCountOfferFigure = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                        strDisCountType = "1";
                    }
                    else
                    {
                        strDisCountOfferFigure = lblDiscountNIB.Text;
                        strDisCountType = "2";
                    }
                    dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
                }
                else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Employee).ToString())
                {
                    if (lblDiscountEMP.Text.Contains("%"))
                    {
                        strDisCountOfferFigure = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                        strDisCountType = "1";
                    }
                    else
                    {
                        strDisCountOfferFigure = lblDiscountEMP.Text;
                        strDisCountType = "2";
                    }
                    dblFinalDisCountAmt = Convert.ToDouble(strDisCountOfferFigure);
                }


                // Percentage type: the discount is that share of the row price, and payable =
                // (price − discount) × shares, so 10% of 100 on 50 shares gives 90 × 50 = 4500.
                // Other types: payable = row amount − shares × discount, so 5000 − 50 × 2 = 4900;
                // with a zero discount it equals the amount.
                if (strDisCountType == "1")
                {
                    dblFinalDisCountAmt = Convert.ToSingle(txtPrice1.Text) * (dblFinalDisCountAmt / 100);
                    strQuantity = Convert.ToString((objTransaction.Price1 - dblFinalDisCountAmt) * objTransaction.Quantity1);
                }
                else
                {
                    dblFinalDisCountAmt = Convert.ToDouble(dblFinalDisCountAmt); 
                    strQuantity = Convert.ToString(Convert.ToSingle(txtAmt1.Text) - ((objTransaction.Quantity1) * dblFinalDisCountAmt));
                }

                double dblDisCounted = 0;
                dblDisCounted = Convert.ToDouble(strQuantity);
                
                txtPayableAmt1.Text = dblDisCounted.ToString("0.00");

                // Second and third rows are restored only for a normal bid on a book-building IPO,
                // and only as far as the saved bid count reaches.
                if (Convert.ToInt32(rblBidType.SelectedValue) == (Int32)BID_TYPE.BIDTYPE_NORMAL
                    && lblIPOType.Text == IPOConstants.IPOType.BookBuilding.ToString())
                {
                    if (objTransaction.TotalBids > 1)
                    {
                        txtQuantity2.Text = objTransaction.Quantity2.ToString();
                        TotQtyFirst = 0;
                        TotQtyFirst = objTransaction.Quantity2 / Convert.ToInt64(lblMktLot.Text);
                        txtQty2.Text = TotQtyFirst.ToString();
                        txtPrice2.Text = objTransaction.Price2.ToString();
                        txtAmt2.Text = (Convert.ToInt32(txtQty2.Text) * Convert.ToDouble(txtPrice2.Text)
                            * Convert.ToInt32(lblMktLot.Text)).ToString();

                        double dblDisCountAmt2 = 0;
                        hdnPrevQty.Value = hdnPrevQty.Value + txtQty2.Text + ":";
                        hdnPrevPrice.Value = hdnPrevPrice.Value + objTransaction.Price2.ToString() + ":";
                        // Rows two and three reuse the first row's discount figure and type, since
                        // all rows share one category; a category outside these four keeps a zero
                        // discount.
                        if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Retail).ToString())
                        {
                            dblDisCountAmt2 = Convert.ToDouble(strDisCountOfferFigure);
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.QIB).ToString())
                        {
                            dblDisCountAmt2 = Convert.ToDouble(strDisCountOfferFigure);
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.NIB).ToString())
                        {
                            dblDisCountAmt2 = Convert.ToDouble(strDisCountOfferFigure);
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Employee).ToString())
                        {
                            dblDisCountAmt2 = Convert.ToDouble(strDisCountOfferFigure);
                        }

                        if (strDisCountType == "1")
                        {
                            dblDisCountAmt2 = Convert.ToSingle(txtPrice2.Text) * (dblDisCountAmt2 / 100);
                            strQuantity = Convert.ToString((objTransaction.Price2 - dblDisCountAmt2) * objTransaction.Quantity2);

                        }
                        else
                        {
                            dblDisCountAmt2 = Convert.ToDouble(dblDisCountAmt2);
                            strQuantity = Convert.ToString(Convert.ToSingle(txtAmt2.Text) - ((objTransaction.Quantity2)  * dblDisCountAmt2));

                        }
                        txtPayableAmt2.Text = strQuantity;
                    }

                    // The third row repeats the second row's steps with the third saved quantity
                    // and price, including appending to the previous-quantity and previous-price
                    // lists.
                    if (objTransaction.TotalBids > 2)
                    {
                        txtQuantity3.Text = objTransaction.Quantity3.ToString();
                        TotQtyFirst = 0;
                        TotQtyFirst = objTransaction.Quantity3 / Convert.ToInt64(lblMktLot.Text);
                        txtQty3.Text = TotQtyFirst.ToString();
                        txtPrice3.Text = objTransaction.Price3.ToString();
                        txtAmt3.Text = (Convert.ToInt32(txtQty3.Text) * Convert.ToDouble(txtPrice3.Text)
                            * Convert.ToInt32(lblMktLot.Text)).ToString();
                        hdnPrevQty.Value = hdnPrevQty.Value + txtQty3.Text + ":";
                        hdnPrevPrice.Value = hdnPrevPrice.Value + objTransaction.Price3.ToString() + ":";
                        double dblDisCountAmt3 = 0;
                        if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Retail).ToString())
                        {
                            dblDisCountAmt3 = Convert.ToDouble(strDisCountOfferFigure);
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.QIB).ToString())
                        {
                            dblDisCountAmt3 = Convert.ToDouble(strDisCountOfferFigure);
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.NIB).ToString())
                        {
                            dblDisCountAmt3 = Convert.ToDouble(strDisCountOfferFigure);
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(GenericConfigManager.IPOCategory.Employee).ToString())
                        {
                            dblDisCountAmt3 = Convert.ToDouble(strDisCountOfferFigure);
                        }

                        if (strDisCountType == "1")
                        {
                            dblDisCountAmt3 = Convert.ToSingle(txtPrice3.Text) * (dblDisCountAmt3 / 100);
                            strQuantity = Convert.ToString((objTransaction.Price3 - dblDisCountAmt3) * objTransaction.Quantity3);
                        }
                        else
                        {
                            dblDisCountAmt3 = Convert.ToDouble(dblDisCountAmt3);
                            strQuantity = Convert.ToString(Convert.ToSingle(txtAmt3.Text) - ((objTransaction.Quantity3)  * dblDisCountAmt3));
                        }
                        txtPayableAmt3.Text = strQuantity;
                    }
                }

                // Margin and best bid come from the saved transaction rather than being
                // recomputed. The payable total is the largest restored payable box, and
                // hdnMaxBidValue mirrors the saved best bid.
                lblMarginPay.Text = objTransaction.MarginAmount.ToString("0.00");
                lblBestBidAmt.Text = objTransaction.BestBidAmount.ToString("0.00");
                lblPayableAmt.Text = CalculatePayableAmount();
                hdnMaxBidValue.Value = objTransaction.BestBidAmount.ToString("0.00");
                hdnPrevMgnPay.Value = objTransaction.BidAmount.ToString();

                // A manual client is shown as a walk-in external application, with the saved DP
                // filled into the walk-in DP picker.
                if (objTransaction.ManualClient)
                {
                    chkWalkinClient.Checked = true;
                    chkExternalApp.Checked = true;

                    DPSearchUC.DP = objTransaction.User.DPIdnName;

                    // A 16-character beneficiary id, or one under a DP id starting with "IN", is
                    // shown as stored. Otherwise the DP id is prefixed: DP "12345678" and
                    // beneficiary "87654321" give "1234567887654321".
                    if (objTransaction.User.BeneficiaryId.Length == 16 || objTransaction.User.DPId.StartsWith("IN"))
                    {
                        txtBeneficiaryId.Text = objTransaction.User.BeneficiaryId;
                    }
                    else 
                    {
                        txtBeneficiaryId.Text = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
                    }

                    txtApplicationNo.Text = hdnApplicationNo.Value;
                    hdnWalkinClient.Value = "Y";
                    // Same client-search hiding rule as in walk-in mode: only the id box and
                    // caption are hidden when the user has no group id.
                    if (FT.SessionManager.GetLoggedinUser.GroupId == string.Empty)
                    {
                        ClientIdSearchUC.ClientIdControl.Visible = false;
                        ClientIdSearchUC.ClientIdCaption.Visible = false;
                    }
                    else
                        ClientIdSearchUC.Hide = true;
                    btnGo.Visible = false;

                    txtDPId.Text = objTransaction.User.DPIdnName;
                    txtDPId.Visible = true;

                }
                else
                {
                    // Registered clients show their IPO balance and the saved external-application
                    // state. The combined beneficiary id is built only from its length: 16
                    // characters as stored, otherwise DP id followed by beneficiary id.
                    chkExternalApp.Checked = objTransaction.ExternalApplication;
                    txtApplicationNo.Text = hdnApplicationNo.Value;

                    lblAvailAmt.Text = objTransaction.User.IPOBalance.ToString("0.00");

                    string strBeneficiaryId = string.Empty;
                    if (objTransaction.User.BeneficiaryId.Length == 16)
                    {
                        strBeneficiaryId = objTransaction.User.BeneficiaryId;
                    }
                    else
                    {
                        strBeneficiaryId = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
                    }
                    
                    txtDPId.Text = objTransaction.User.DPIdnName;
                    txtDPId.Visible = true;
                    
                    // For "PIR" and "PIMR" statuses the client's registered details are reloaded.
                    // All their beneficiary accounts are bound so one can be chosen, and the saved
                    // account and DP are then selected.
                    if (objTransaction.BidStatus == "PIR" || objTransaction.BidStatus == "PIMR")
                    {
                        objTransaction.User.GetRegisteredClientDetails(objTransaction.User.ClientId,
                    objTransaction.User.GroupId,
                    SessionManager.GetLoggedinUser.UserInfo.OMConString,
                    SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");

                        ddlBeneficiaryId.Items.Clear();
                        string strBeneficiaryId_R = string.Empty;
                        if (objTransaction.User.BeneficiaryId.Length == 16)
                        {
                            strBeneficiaryId_R = objTransaction.User.BeneficiaryId;
                        }
                        else
                        {
                            strBeneficiaryId_R = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
                        }

                        // Admins see the beneficiary text that includes the remark, while the
                        // value is always the plain beneficiary id, so selection by id works for
                        // both.
                        ddlBeneficiaryId.DataSource = objTransaction.User.BeneficiaryDetails;
                        if (GenericConfigManager.IsAdminUser)
                            ddlBeneficiaryId.DataTextField = "sClientBeneficiaryIdNRemark";
                        else
                            ddlBeneficiaryId.DataTextField = "sClientBeneficiaryId";
                        ddlBeneficiaryId.DataValueField = "sClientBeneficiaryId";
                        ddlBeneficiaryId.DataBind();

                        ddlBeneficiaryId.SelectedValue = strBeneficiaryId_R;

                        // The DP list is built from the same beneficiary details, and the DP box
                        // then shows the selected DP's text.
                        BindDPId(objTransaction.User.BeneficiaryDetails);

                        ddlDPId.SelectedValue = objTransaction.User.DPId;

                        txtDPId.Text = ddlDPId.SelectedItem.Text;
                        txtDPId.Visible = true;
                    }
                    else
                    {
                        // Other statuses get a single beneficiary entry for the saved account, so
                        // it cannot be changed.
                        ddlBeneficiaryId.Items.Clear();

                        // For admins, a non-empty DP remark adds its first character to the entry
                        // text, as in "<id>-X", while the value stays the bare id.
                        if (objTransaction.User.DPRemark.Length > 0 && GenericConfigManager.IsAdminUser)
                        {
                            ddlBeneficiaryId.Items.Add(new ListItem(strBeneficiaryId + "-" + objTransaction.User.DPRemark.Substring(0,1), strBeneficiaryId));
                        }
                        else
                        {
                            ddlBeneficiaryId.Items.Add(new ListItem(strBeneficiaryId,
                                strBeneficiaryId));
                        }

                        ddlBeneficiaryId.SelectedValue = strBeneficiaryId;

                        BindDPId(objTransaction.User.DPId, objTransaction.User.DPIdName);
                        ddlDPId.SelectedValue = objTransaction.User.DPId;

                    }


                }
                // Payment fields are re-evaluated before the saved payment mode is selected, and
                // DisableAllFields then locks the form.
                EnableDisablePaymentFields();
                rblPaymentMode.SelectedValue = objTransaction.PaymentMode.ToString();
                DisableAllFields();
                // View mode disables every control on the page through DisablePageControls.
                if (strBidMode == ((Int32)(BidMode.View)).ToString())
                    this.DisablePageControls(this.Page);
            }
        }
        catch (Exception exp)
        {
            // Failures are logged under the frmBidTransaction page name, and the fields filled so
            // far stay in place.
            ErrorLog.WriteLog("frmBidTransaction.aspx", "GetBidDetails", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exp);
        }
    }

    /// <summary>
    /// Locks a loaded bid for editing while leaving open only what its mode allows. An admin
    /// handling a walk-in client keeps free-text beneficiary and DP search entry. An admin handling
    /// a registered client gets the beneficiary and DP lists. Other users have the payment mode
    /// reset and hidden.
    /// </summary>
    private void DisablePageControls_PIR(Control ctrl)
    {
        // Admin with a walk-in client: the beneficiary list is swapped for the free-text box and
        // DP search, and focus moves to the application number.
        if (GenericConfigManager.IsAdminUser && chkWalkinClient.Checked)
        {
            ddlBeneficiaryId.Visible = false;
            txtBeneficiaryId.Visible = true;
            txtBeneficiaryId.Enabled = true;
            DPSearchUC.Visible = true;
            DPSearchUC.Enabled = true;
            txtDPId.Visible = false;
            txtApplicationNo.Focus();
        }
        else
        {
            // Admin with a registered client: the beneficiary and DP drop-downs are shown instead
            // of free-text entry.
            if (GenericConfigManager.IsAdminUser)
            {
                txtBeneficiaryId.Visible = false;
                txtBeneficiaryId_R.Visible = false;
                ddlBeneficiaryId.Visible = true;
                ddlDPId.Visible = true;
                DPSearchUC.Visible = false;
                txtDPId.Visible = true;
            }
            else
            {
                // Non-admins have the payment mode set to its first option, hidden with an inline
                // display:none style and disabled, so it cannot be changed client-side either.
                rblPaymentMode.SelectedIndex = 0;
                dvPaymentMode.Style.Add("display", "none");
                rblPaymentMode.Enabled = false;
            }
            txtDPId.Enabled = false;
        }

        // The application number stays open for the admin's walk-in client, as focused above.
        txtApplicationNo.Enabled = GenericConfigManager.IsAdminUser && chkWalkinClient.Checked;
        // Identity, custodian, bid type, lot, price, cheque and ASBA inputs are always locked. The
        // agreement box is ticked and locked, since the bid was already accepted.
        txtClientName.Enabled = false;
        txtBroker.Enabled = false;
        txtSubBroker.Enabled = false;
        txtPanNo.Enabled = false;
        txtAddress.Enabled = false;
        ddlIPOCustodianCode.Enabled = false;
        rblBidType.Enabled = false;
        chkAgree.Checked = true;
        chkAgree.Enabled = false;
        txtQty1.Enabled = false;
        txtQty2.Enabled = false;
        txtQty3.Enabled = false;
        txtPrice1.Enabled = false;
        txtPrice2.Enabled = false;
        txtPrice3.Enabled = false;
        ddlBank.Enabled = false;
        txtChequeDate.Enabled = "N";
        txtChequeNo.Enabled = false;
        txtMICRNo.Enabled = false;
        ddlASBALocation.Enabled = false;
        ddlASBABank.Enabled = false;
        txtASBABranchName.Enabled = false;
        txtASBAAccountNo.Enabled = false;
    }
}
