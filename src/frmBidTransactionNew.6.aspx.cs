/*
 * Code-behind for an IPO bid entry page. It fills the form from an IPO's common details and from a
 * saved bid transaction, checks that the chosen client type is mapped to the IPO, refreshes the
 * fund balance, and moves back to a calling page or reloads a blank page. Most state travels
 * through hidden fields and labels: LoadBidDetails does its arithmetic on lblMktLot, the
 * lblDiscount* labels and the hdn*DiscountFlag fields. SetIPOCommonDetails fills lblMktLot, so it
 * has to run before LoadBidDetails, which divides by that label's numeric value. Exceptions are
 * logged and swallowed in most handlers, so a failure leaves the page partly filled.
 */
using FT.BroadcastBL;
using FT.GenericBL;
using FTWebControl;
using logic.ipo;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using FT.IPOBL;
using FT;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{
    /// <summary>
    /// Shows the logged-in user's available funds in lblAvailAmt. If the lookup throws, the error
    /// is logged and the label keeps its old text.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        try
        {
            // The fund lookup uses the session user's id, group and both connection strings. The
            // result is shown with two decimals, so 12345.678 appears as "12345.68".
            double dblBalance = UserDetails.GetFundDetails(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId, true, SessionManager.GetLoggedinUser.UserInfo.OMConString, SessionManager.GetLoggedinUser.UserInfo.PGWDBConString);
            lblAvailAmt.Text = dblBalance.ToString("0.00");
        }
        catch (Exception Ex)
        {
            ErrorLog.WriteLog("frmBidTransactionNew.aspx", System.Reflection.MethodBase.GetCurrentMethod().Name, GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
    } //End Method - btnRefresh_Click   

    /// <summary>
    /// Returns true at once when the bid mode is OFFLINE. Otherwise it reads the IPO's client-type
    /// rows and looks for the selected client type in them. When there are no rows or no match, it
    /// disables btnBid, shows a message and returns false.
    /// </summary>
    bool IsClientTypeForIPOAvailable(string strClientId, string strGroupId)
    {
        string strClientType = string.Empty;
        // Only the catch path uses this response object. Every path through the try block returns
        // before the check below.
        GenericResponse objGenericResponse = new GenericResponse();
        try
        {
            // hdnBidMode holds the enum's integer as a string, so the enum is converted the same
            // way before the two are compared.
            if (hdnBidMode.Value != Convert.ToInt32(BidMode.OFFLINE).ToString())
            {
                UserDetails objUserDetails = new UserDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                GenericResponse objGR = Transaction.GetClientTypeforIPO(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, hdnIPOCode.Value);
                if (objGR.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    bool flag = false;
                    for (int j = 0; j < objGR.ResponseDataset.Tables[0].Rows.Count; j++)
                    {
                        // The first column of each row is a comma-separated list of client types.
                        // The loop stops at the first row whose list contains the selected type.
                        strClientType = objGR.ResponseDataset.Tables[0].Rows[j][0].ToString();

                        //Included comma before and after fo the Client Type
                        strClientType = "," + strClientType + ",";

                        // Both the list and the selected value are wrapped in commas, so only
                        // whole entries match. With the list "1,11,3" the value "1" matches ",1,",
                        // but "13" does not match anything.
                        if (strClientType.Contains("," + ddlClientType.SelectedValue + ","))
                        {
                            flag = true;
                            break;
                        }
                    }
                    // The client type did not appear in any row, so entry is blocked the same way
                    // as when the IPO has no mapping rows at all.
                    if (flag == false)
                    {
                        btnBid.Enabled = false;
                        ShowCustomizedErrorMessage("Bid entry not allowed as the client type is not mapped with the IPO", Page, GetType());
                        return false;
                    }
                }
                else
                {
                    btnBid.Enabled = false;
                    ShowCustomizedErrorMessage("Bid entry not allowed as the client type is not mapped with the IPO", Page, GetType());
                    return false;
                }
            }
            return true;
        }
        catch (Exception Ex)
        {
            objGenericResponse.ResponseStatus = false;
            objGenericResponse.Messages.Add(MsgManager.GetMsgCodeValue("IPO11"));
            ErrorLog.WriteLog("frmBidTransaction.aspx", "IsClientDetailsAvailable", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
        // This point is reached only after an exception. The status was set to false there, so the
        // IPO11 message is shown and false is returned.
        if (objGenericResponse.ResponseStatus == false)
        {
            SetErrorMessage(objGenericResponse);
        }
        return objGenericResponse.ResponseStatus;
    }//End Method - IsClientTypeForIPOAvailable
    /// <summary>
    /// Picks where Back goes. The landing page is used when hdPage names it, the IPO list is used
    /// in WAUSER bid mode, and the transaction book is used otherwise. Passing false to Redirect
    /// lets the request finish instead of ending the response at once.
    /// </summary>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        if(hdPage.Value=="frmLandingPage.aspx")
           Response.Redirect("frmLandingPage.aspx", false);
        else if (hdnBidMode.Value == Convert.ToInt32(BidMode.WAUSER).ToString())
            Response.Redirect("./frmIPOList.aspx", false);
        else
            Response.Redirect("frmTransactionBook.aspx", false);
    }//end method -btnBack_Click

    /// <summary>
    /// Copies a saved transaction into the form. Manual (walk-in) clients and registered clients
    /// get different beneficiary, DP and search setup. After that, both kinds get the same
    /// category, exchange, payment, quantity, price, discount and lock-down handling. lblMktLot and
    /// the discount labels must already hold numbers, because both are converted without checks.
    /// </summary>
    void LoadBidDetails(Transaction objTransaction)
    {
        // Admin users see the client search control, preset to the transaction's group and client.
        if (GenericConfigManager.IsAdminUser)
        {
            ClientIdSearchUC.Visible = true;
            ClientIdSearchUC.GroupId = objTransaction.User.GroupId;
            ClientIdSearchUC.ClientId = objTransaction.User.ClientId;
        }
        // A WAUserId of "0" marks the bid as a walk-in client.
        if (objTransaction.User.WAUserId == "0")
        {
            chkWalkinClient.Checked = true;
        }
        ddlClientType.SelectedValue = objTransaction.User.ClientType;
        txtClientName.Text = objTransaction.User.FirstName + " " + objTransaction.User.LastName;
        if (objTransaction.ManualClient)
        {
            DPSearchUC.DP = objTransaction.User.DPIdnName;
            // The beneficiary id is shown on its own when the DP id starts with "IN" or the id is
            // already 16 characters long. Otherwise the DP id is put in front of it, so DP
            // "12345678" with id "00001234" shows as "1234567800001234".
            if (objTransaction.User.DPId.StartsWith("IN") || objTransaction.User.BeneficiaryId.Length == 16)
            {
                txtBeneficiaryId.Text = objTransaction.User.BeneficiaryId;
            }
            else
            {
                txtBeneficiaryId.Text = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
            }
            txtApplicationNo.Text = objTransaction.ApplicationNo.ToString();
            hdnWalkinClient.Value = "Y";
            chkExternalApp.Checked = true;            
            chkExternalApp.Enabled = false;
            txtApplicationNo.Enabled = true;
            txtDPId.Text = objTransaction.User.DPId + "-" + objTransaction.User.DPIdName;
            DPSearchUC.DP = objTransaction.User.DPId + "-" + objTransaction.User.DPIdName;
            // The walk-in details row and the search-mode setup are used only when the bid is not
            // offline.
            if (hdnBidMode.Value != Convert.ToInt32(BidMode.OFFLINE).ToString())
            {
                trWalkInDetails.Visible = true;
                //---Search On Pan No
                if (objTransaction.sHdSearch == "P")
                {
                    hdSearch.Value = "P";
                    ddlSearch.SelectedValue = "P";
                    lblSearchText.Text = "Pan No.:";
                    txtSearchText.Text = objTransaction.User.PAN;
                    txtPanNo.Enabled = false;
                    UserDetails objUserDetails = new UserDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                    GenericResponse objResponse = new GenericResponse();
                    // Loads the beneficiary accounts registered under the PAN, upper-cased. The
                    // results are read from objUserDetails.BeneficiaryDetails.
                    objUserDetails.GetManualClientDetails(objTransaction.User.PAN.ToUpper(), "", false);
                    strDPBenefLabel1 = BENEFICIARY_ID;
                    strDPBenefLabel2 = DP_ID;
                    ddlBeneficiaryId.DataSource = objUserDetails.BeneficiaryDetails;
                    ddlBeneficiaryId.DataTextField = "sClientBeneficiaryId";
                    ddlBeneficiaryId.DataValueField = "sClientBeneficiaryId";
                    ddlBeneficiaryId.DataBind();
                    // Read right after binding, so this takes the first bound entry's value (or an
                    // empty string if nothing was bound), before "Other" is added.
                    txtBeneficiaryId_R.Text = ddlBeneficiaryId.SelectedValue;
                    // "Other" (-100) is added after DataBind, so rebinding does not remove it and
                    // it always comes last.
                    ddlBeneficiaryId.Items.Add(new ListItem("Other", "-100"));
                    bool Flag = false;
                    string strBeneficiaryId = string.Empty;
                    // Builds the composite id with the 16-character rule, but without the "IN"
                    // test used above, so it can be matched against the bound values.
                    if (objTransaction.User.BeneficiaryId.Length == 16)
                    {
                        strBeneficiaryId = objTransaction.User.BeneficiaryId;
                    }
                    else
                    {
                        strBeneficiaryId = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
                    }
                    DPSearchUC.Visible = false;
                    ddlDPId.Visible = false;
                    ddlBeneficiaryId.Visible = true;
                    txtBeneficiaryId.Visible = false;
                    // A linear search, because the saved account may not be among the accounts
                    // registered for the PAN.
                    for (int i = 0; i < ddlBeneficiaryId.Items.Count; i++)
                    {
                        if (ddlBeneficiaryId.Items[i].Value == strBeneficiaryId)
                        {
                            Flag = true;
                            break;
                        }
                    }
                    if (Flag)
                    {
                        ddlBeneficiaryId.SelectedValue = strBeneficiaryId;
                    }
                    else
                    {
                        // The account is not in the PAN's list. The dropdown is swapped for the
                        // free-text beneficiary field and the second DP search control, both
                        // filled from the transaction.
                        txtDPId.Visible = false;
                        DPSearchUC1.Visible = true;
                        ddlBeneficiaryId.Visible = false;
                        txtSearchBeneficiaryId.Visible = true;
                        txtSearchBeneficiaryId.Text = objTransaction.User.BeneficiaryId;
                        DPSearchUC1.DP = objTransaction.User.DPId + "-" + objTransaction.User.DPIdName;
                    }
                    // If no match was found, the first entry is still selected. DP binding is
                    // skipped when that entry is the -1 or the -100 placeholder.
                    if (ddlBeneficiaryId.SelectedItem.Value != "-1" && ddlBeneficiaryId.SelectedItem.Value != "-100")
                    {
                        BindDPId(objUserDetails.BeneficiaryDetails);
                        // The first 8 characters of the composite beneficiary id are taken as the
                        // DP id; the appended "Other" entry (-100) has none and is skipped above.
                        ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
                        // The DP search control and the read-only DP text take the text of the DP
                        // entry that matches the id's first eight characters.
                        DPSearchUC.DP = ddlDPId.SelectedItem.Text;
                        txtDPId.Text = DPSearchUC.DP;
                        txtDPId.Enabled = false;
                    }                    
                }
                //---Search On Bene Id
                else if (objTransaction.sHdSearch == "B")
                {
                    // Beneficiary-id search: the saved composite id is shown in the read-only
                    // txtBeneficiaryId_R, and the dropdown and DP search control are hidden.
                    strDPBenefLabel1 = BENEFICIARY_ID;
                    strDPBenefLabel2 = DP_ID;
                    hdSearch.Value = "B";
                    ddlSearch.SelectedValue = "B";
                    lblSearchText.Text = "Beneficiary Id:";
                    txtSearchText.Text = objTransaction.User.BeneficiaryId;
                    txtBeneficiaryId.Enabled=false;
                    DPSearchUC.Enabled = false;
                    ddlBeneficiaryId.Visible = false;
                    if (objTransaction.User.BeneficiaryId.Length == 16)
                    {
                        txtBeneficiaryId_R.Text = objTransaction.User.BeneficiaryId;
                    }
                    else
                    {
                        txtBeneficiaryId_R.Text = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
                    }
                    txtBeneficiaryId.Visible = false;
                    txtBeneficiaryId_R.Visible = true;
                    txtBeneficiaryId_R.Enabled = false;
                    txtDPId.Visible = true;
                    txtDPId.Enabled = false;
                    DPSearchUC.Visible = false;                    
                }
                else if (objTransaction.sHdSearch == "S")
                {
                    // Mode "S" hides every search input. Only the hidden field records the mode,
                    // and ddlSearch is left as it is.
                    hdSearch.Value = "S";                    
                    lblSearchText.Visible = false;
                    txtSearchText.Visible = false;
                    btnSearchWalkinClient.Visible = false;
                    ddlBeneficiaryId.Visible = false;
                    txtDPId.Visible = false;
                }
            }
            //disable controls
            if (SessionManager.GetLoggedinUser.GroupId != string.Empty)
            {
                ClientIdSearchUC.Hide = true;
            }
            else
            {
                ClientIdSearchUC.ClientIdControl.Visible = false;
                ClientIdSearchUC.ClientIdCaption.Visible = false;
            }
            btnGo.Visible = false;
        }
        else
        {
            // Registered client: the balance, application number and bid status come straight from
            // the transaction.
            lblAvailAmt.Text = objTransaction.User.IPOBalance.ToString("0.00");
            hdnApplicationNo.Value = objTransaction.ApplicationNo.ToString();
            hdBidStatus.Value = objTransaction.BidStatus;
            // External applications keep an editable application number. Internal ones show the
            // same number but lock it.
            if (objTransaction.ExternalApplication == true)
            {
                chkExternalApp.Checked = true;
                txtApplicationNo.Text = objTransaction.ApplicationNo.ToString();
                txtApplicationNo.Enabled = true;
            }
            else
            {
                chkExternalApp.Checked = false;
                txtApplicationNo.Text = objTransaction.ApplicationNo.ToString();
                txtApplicationNo.Enabled = false;
            }
            string strBeneficiaryId = string.Empty;
            // Same composite-id rule as the walk-in path, without the "IN" test.
            if (objTransaction.User.BeneficiaryId.Length == 16)
            {
                strBeneficiaryId = objTransaction.User.BeneficiaryId;
            }
            else
            {
                strBeneficiaryId = objTransaction.User.DPId + objTransaction.User.BeneficiaryId;
            }
            ddlBeneficiaryId.DataSource = objTransaction.User.BeneficiaryDetails;

            // Admins see the remark-bearing text. The value field is always sClientBeneficiaryId,
            // so the selection below matches on the id for either text.
            if (GenericConfigManager.IsAdminUser)
            {
                ddlBeneficiaryId.DataTextField = "sClientBeneficiaryIdNRemark";
            }
            else
            {
                ddlBeneficiaryId.DataTextField = "sClientBeneficiaryId";
            }
            ddlBeneficiaryId.DataValueField = "sClientBeneficiaryId";
            ddlBeneficiaryId.DataBind();
            ddlBeneficiaryId.SelectedValue = strBeneficiaryId;
            BindDPId(objTransaction.User.BeneficiaryDetails);
            ddlDPId.SelectedValue = objTransaction.User.DPId;
            txtDPId.Text = objTransaction.User.DPId + "-" + objTransaction.User.DPIdName;
        }
        // The category is set before BindClientType and SetIPOMarginDetails run, and the discount
        // logic below also reads it. hdSelectedCatgry keeps a copy.
        ddlIPOCategory.SelectedValue = objTransaction.User.IPOCategoryCode.ToString();
        hdSelectedCatgry.Value = ddlIPOCategory.SelectedValue;
        BindClientType(hdnIPOCode.Value);
        SetIPOMarginDetails(hdnIPOCode.Value, ddlIPOCategory.SelectedValue.ToString());
        if (objTransaction.User.ODINUser == true)
        {
            hdnODINUser.Value = "Y";
        }
        else
        {
            hdnODINUser.Value = "N";
        }
        // Manual clients keep their broker code. For other clients the broker box is cleared, and
        // both kinds keep the sub-broker code.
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
        // The UCC is bound only for OFS offers.
        if (hdOfferType.Value == Convert.ToInt32(FT.BroadcastBL.OfferType.OFS).ToString())
        {
            BindUCC();
        }
        // NSE is selected only for an NSE transaction. Any other exchange value selects BSE.
        if (objTransaction.Exchange == Convert.ToInt32(Exchange.NSE))
        {
            ddlExchange.SelectedValue = Convert.ToInt32(Exchange.NSE).ToString();
        }
        else
        {
            ddlExchange.SelectedValue = Convert.ToInt32(Exchange.BSE).ToString();
        }
        // The exchange can be changed only when more than one exchange is listed and the bid
        // status is "P".
        if (ddlExchange.Items.Count > 1)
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

        // An empty custodian code leaves the dropdown's current selection as it is.
        if (objTransaction.User.CustodianCode != string.Empty)
        {
            ddlIPOCustodianCode.SelectedValue = objTransaction.User.CustodianCode;
        }
        rblBidType.SelectedValue = objTransaction.BidType.ToString();
        hdnPrevPayMode.Value = objTransaction.PaymentMode.ToString();
        hdBidStatus.Value = objTransaction.BidStatus;
        hdnRevNo.Value = hdRevision.Value;
        // Cheque fields are filled only for admins, with the date as dd-MM-yyyy. ASBA bids fill
        // the bank, location, branch and account fields.
        if ((TransactionPaymentMode)objTransaction.PaymentMode == TransactionPaymentMode.CHEQUE)
        {
            if (GenericConfigManager.IsAdminUser)
            {
                txtChequeNo.Text = objTransaction.ChequeNo;
                txtMICRNo.Text = objTransaction.MICRCode;
                ddlBank.SelectedValue = objTransaction.ChequeBranch;
                txtChequeDate.Text = objTransaction.ChequeDate.ToString("dd-MM-yyyy");
            }
        }
        else if ((TransactionPaymentMode)objTransaction.PaymentMode == TransactionPaymentMode.ASBA)
        {
            ddlASBABank.SelectedValue = objTransaction.ASBABankCode;
            // The bank-change handler is called directly, with null arguments, after the bank is
            // set and before the location is selected.
            ddlASBABank_SelectedIndexChanged(null, null);
            ddlASBALocation.SelectedValue = objTransaction.ASBALocationCode;
            txtASBABranchName.Text = objTransaction.ASBABranchName;
            txtASBAAccountNo.Text = objTransaction.ASBAAccountNo;
        }
        else if (objTransaction.PGReferenceNo != null)
        {
            hdnPGRefNo.Value = objTransaction.PGReferenceNo.ToString();
        }
        // Non-admin users get PG as the default here. The transaction's own payment mode is
        // assigned again further down and overrides it.
        if (!GenericConfigManager.IsAdminUser)
        {
            rblPaymentMode.SelectedValue = Convert.ToInt32(FT.BroadcastBL.TransactionPaymentMode.PG).ToString();            
        }
        txtQuantity1.Text = objTransaction.Quantity1.ToString();
        // Quantities are stored in shares and shown in lots, using integer division. 150 shares
        // with a lot of 15 gives 10 lots, and 155 shares also gives 10.
        Int64 Qty1 = objTransaction.Quantity1 / Convert.ToInt64(lblMktLot.Text);
        txtQty1.Text = Qty1.ToString();
        // Bid updates and cancellations lock the second and third quantities and all three prices.
        if (Convert.ToInt32(rblBidType.SelectedValue) == Convert.ToInt32(BidTypes.BID_UPDATE) || Convert.ToInt32(rblBidType.SelectedValue) == Convert.ToInt32(BidTypes.BID_CANCELLATION))
        {
            txtQty2.Enabled = false;
            txtQty3.Enabled = false;
            txtPrice1.Enabled = false;
            txtPrice2.Enabled = false;
            txtPrice3.Enabled = false;
        }
        // Prices are stored in hundredths, so 12550 is shown as 125.5.
        txtPrice1.Text = Convert.ToString(objTransaction.Price1 / 100d);
        // Amount = lots × price × lot size. For example, 10 × 125.5 × 15 = 18825.
        txtAmt1.Text = ((Convert.ToInt32(txtQty1.Text) * Convert.ToDouble(txtPrice1.Text)) * Convert.ToInt32(lblMktLot.Text)).ToString();
        // These hidden fields build colon-terminated lists with one entry per bid, such as "10:"
        // and later "10:8:".
        hdnPrevQty.Value = Qty1.ToString() + ":";
        hdnPrevPrice.Value = Convert.ToString(objTransaction.Price1 / 100d) + ":";
        string pblAmt;
        double discount = 0;
        string discnt = "";
        // The discount comes from the label for the selected category, with a trailing "%"
        // removed, so "5%" becomes 5. Category "99" uses 0, and any other category keeps 0.
        if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.INDIVIDUAL).ToString())
        {
            if (lblDiscountRetail.Text.Contains("%"))
            {
                discnt = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
            }
            else
            {
                discnt = lblDiscountRetail.Text;
            }
            discount = Convert.ToDouble(discnt);
        }
        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.QIB).ToString())
        {
            if (lblDiscountQIB.Text.Contains("%"))
            {
                discnt = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
            }
            else
            {
                discnt = lblDiscountQIB.Text;
            }
            discount = Convert.ToDouble(discnt);
        }
        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.NII).ToString())
        {
            if (lblDiscountNIB.Text.Contains("%"))
            {
                discnt = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
            }
            else
            {
                discnt = lblDiscountNIB.Text;
            }
            discount = Convert.ToDouble(discnt);
        }
        else if (ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.EMPLOYEE).ToString())
        {
            if (lblDiscountEMP.Text.Contains("%"))
            {
                discnt = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
            }
            else
            {
                discnt = lblDiscountEMP.Text;
            }
            discount = Convert.ToDouble(discnt);
        }
        else if (ddlIPOCategory.SelectedItem.Value == "99")
        {
            discnt = "0.00";
            discount = Convert.ToDouble(discnt);
        }
        // When the category's flag is "1", the discount is a percentage of the share price.
        // Otherwise it is a flat amount per share. With 150 shares at 125.5 and a discount of 5,
        // the percentage gives 18825 − 941.25 = 17883.75 and the flat amount gives 18825 − 750 =
        // 18075.
        if ((hdnRetDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.INDIVIDUAL).ToString()) ||
          (hdnNIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.NII).ToString()) ||
          (hdnQIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.QIB).ToString()) ||
          (hdnEMPDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.EMPLOYEE).ToString()) ||
          (hdnNonCustDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == "99"))
        {
            // discount keeps the percent: the second and third bids below take it off their own amounts.
            pblAmt = Convert.ToString(Convert.ToSingle(txtAmt1.Text) - objTransaction.Quantity1 * (Convert.ToSingle(txtPrice1.Text) * (discount / 100)));
        }
        else
        {
            pblAmt = Convert.ToString(Convert.ToSingle(txtAmt1.Text) - objTransaction.Quantity1 * discount);
        }
        // The arithmetic is done in single precision, and the result is shown with two decimals.
        double payabelAmt = Convert.ToDouble(pblAmt);
        txtPayableAmt1.Text = payabelAmt.ToString("0.00");
        // Second and third bids are loaded only for IN_BOOK bids on a BookBuilding IPO, and only
        // up to TotalBids. Qty1 is reused here for their lot counts.
        if (Convert.ToInt32(rblBidType.SelectedValue) == Convert.ToInt32(BidTypes.IN_BOOK) && lblIPOType.Text == "BookBuilding")
        {
            if (objTransaction.TotalBids > 1)
            {
                txtQuantity2.Text = objTransaction.Quantity2.ToString();
                Qty1 = objTransaction.Quantity2 / Convert.ToInt64(lblMktLot.Text);
                txtQty2.Text = Qty1.ToString();
                txtPrice2.Text = Convert.ToString(objTransaction.Price2 / 100d);
                hdnPrevQty.Value = hdnPrevQty.Value + txtQty2.Text + ":";
                hdnPrevPrice.Value = hdnPrevPrice.Value + Convert.ToString(objTransaction.Price2 / 100d) + ":";
                txtAmt2.Text = ((Convert.ToInt32(txtQty2.Text) * Convert.ToDouble(txtPrice2.Text)) * Convert.ToInt32(lblMktLot.Text)).ToString();
                if ((hdnRetDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.INDIVIDUAL).ToString()) ||
                (hdnNIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.NII).ToString()) ||
                (hdnQIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.QIB).ToString()) ||
                (hdnEMPDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.EMPLOYEE).ToString()) ||
                (hdnNonCustDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == "99"))
                {
                    // Taking the percentage off the amount gives the same result as taking it off
                    // the price for every share.
                    pblAmt = Convert.ToString(Convert.ToSingle(txtAmt2.Text) - (Convert.ToSingle(txtAmt2.Text) * (discount / 100)));

                }
                else
                {
                    pblAmt = Convert.ToString(Convert.ToSingle(txtAmt2.Text) - ((objTransaction.Quantity2) * discount));
                }
                // This total is not formatted to two decimals, unlike the first bid's total.
                txtPayableAmt2.Text = pblAmt;
            }
            if (objTransaction.TotalBids > 2)
            {
                txtQuantity3.Text = objTransaction.Quantity3.ToString();
                Qty1 = objTransaction.Quantity3 / Convert.ToInt64(lblMktLot.Text);
                txtQty3.Text = Qty1.ToString();
                txtPrice3.Text = Convert.ToString(objTransaction.Price3 / 100d);
                hdnPrevQty.Value = hdnPrevQty.Value + txtQty3.Text + ":";
                hdnPrevPrice.Value = hdnPrevPrice.Value + Convert.ToString(objTransaction.Price3 / 100d) + ":";
                txtAmt3.Text = ((Convert.ToInt32(txtQty3.Text) * Convert.ToDouble(txtPrice3.Text)) * Convert.ToInt32(lblMktLot.Text)).ToString();
                if ((hdnRetDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.INDIVIDUAL).ToString()) ||
               (hdnNIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.NII).ToString()) ||
               (hdnQIBDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.QIB).ToString()) ||
               (hdnEMPDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == Convert.ToInt32(CategoryCode.EMPLOYEE).ToString()) ||
               (hdnNonCustDiscountFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == "99"))
                {
                    pblAmt = Convert.ToString(Convert.ToSingle(txtAmt3.Text) - (Convert.ToSingle(txtAmt3.Text) * (discount / 100)));

                }
                else
                {
                    pblAmt = Convert.ToString(Convert.ToSingle(txtAmt3.Text) - ((objTransaction.Quantity3) * discount));
                }
                txtPayableAmt3.Text = pblAmt;
            }

        }
        // The margin, best bid and bid amounts are also stored in hundredths and are divided by
        // 100 for display.
        lblMarginPay.Text = (objTransaction.MarginAmount / 100d).ToString("0.00"); 
        lblBestBidAmt.Text = (objTransaction.BestBidAmount / 100d).ToString("0.00");
        lblPayableAmt.Text = CalculatePayableAmount();
        hdnMaxBidValue.Value = (objTransaction.BestBidAmount / 100d).ToString("0.00");
        hdnPrevMgnPay.Value = (objTransaction.BidAmount / 100d).ToString();
        hdnPGRefNo.Value = objTransaction.PGReferenceNo;

        // For manual clients, EnableDisableFields is skipped when hdBack is "Y", but payment
        // fields are always updated. Other clients get only EnableDisableFields.
        if (objTransaction.ManualClient)
        {
            if (hdBack.Value != "Y")
            {
                EnableDisableFields();
            }
            EnableDisablePaymentFields();
        }
        else
        {
            EnableDisableFields();
        }
        // This is the final payment-mode selection. It overrides the PG default set above for
        // non-admin users.
        rblPaymentMode.SelectedValue = objTransaction.PaymentMode.ToString();
        // Offline bids lock the whole form and rename the application number caption for external
        // applications. Registered (non-walk-in) clients keep the form, but their client search,
        // Go and client type controls are locked.
        if (objTransaction.BidMode == Convert.ToInt32(BidMode.OFFLINE))
        {
            ClientIdSearchUC.Enabled = false;
            btnGo.Enabled = false;
            chkWalkinClient.Enabled = false;
            DisableAllFields();
            if (!objTransaction.ExternalApplication)
            {
                FTWebLiteral1.Text = "Application Number";
            }
            else
            {
                FTWebLiteral1.Text = "External Application Number";
            }
        }
        else if (!chkWalkinClient.Checked)
        {
            ClientIdSearchUC.Enabled = false;
            btnGo.Enabled = false;
            ddlClientType.Enabled = false;
        }
        // The PIMR and PIR statuses disable the page controls last, after all the enabling above.
        if (objTransaction.BidStatus == "PIMR" || objTransaction.BidStatus == "PIR")
        {
            DisablePageControls_PIR(Page);
        }
    }
    /// <summary>
    /// Reloads the page with BidMode=1, the same IPOCode and OfferType, and an empty Revision,
    /// which drops anything entered. Both query values must be present, because ToString is called
    /// on them directly.
    /// </summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        string strQueryStringIPOCode = Request.QueryString["IPOCode"].ToString().Trim();
        string strQueryStringRevision = "";
        string strQueryStringOfferType = Request.QueryString["OfferType"].ToString().Trim();
        Response.Redirect("frmBidTransactionNew.aspx?IPOCode=" + strQueryStringIPOCode + "&BidMode=1&Revision=" + strQueryStringRevision + "&OfferType=" + strQueryStringOfferType + "", false);
    } //End Method - btnClear_Click 

    /// <summary>
    /// Fills IPO-level labels and sets up the bid-type controls. Nothing is filled unless the
    /// lookup reports success, and an exception is logged, leaving whatever was already set.
    /// </summary>
    private void SetIPOCommonDetails(string strIPOCode)
    {
        try
        {
            IPO objIPO = new IPO(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            GenericResponse gr = objIPO.GetIPOCommonDetails(strIPOCode);
            if (gr.ResponseStatus)
            {
                lblIPOCode.Text = strIPOCode;
                lblIPOName1.Text = objIPO.IPOName;
                lblIPOName.Text = objIPO.IPOName;
                if (objIPO.Exchange.Rows.Count > 0)
                {
                    foreach (DataRow dRow in objIPO.Exchange.Rows)
                    {
                        // nExchangeID is read through its string form. Rows for exchanges other
                        // than NSE and BSE are ignored.
                        switch (Convert.ToInt32(dRow["nExchangeID"].ToString()))
                        {
                            case (int)Exchange.NSE:
                                lblNSECode.Text = dRow["sExchangeCode"].ToString();
                                break;
                            case (int)Exchange.BSE:
                                lblBSECode.Text = dRow["sExchangeCode"].ToString();
                                break;
                        }
                    }
                }

                // BookBuilding changes only the type label. Fixed-price IPOs force the first bid
                // type, lock it, copy lblFloorPrice into the first price, and disable the other
                // quantities and all prices.
                if (objIPO.IPOType == (int)IPOType.BOOKBUILDING)
                {
                    lblIPOType.Text = IPOTypeDesc.BOOKBUILDING;
                }
                else if (objIPO.IPOType == (int)IPOType.FIXED)
                {
                    lblIPOType.Text = IPOTypeDesc.FIXED;
                    rblBidType.SelectedIndex = 0;
                    rblBidType.Enabled = false;
                    // This copies whatever lblFloorPrice already holds. That label is not filled
                    // in this method.
                    txtPrice1.Text = lblFloorPrice.Text;
                    txtQty2.Enabled = false;
                    txtQty3.Enabled = false;
                    txtPrice1.Enabled = false;
                    txtPrice2.Enabled = false;
                    txtPrice3.Enabled = false;
                }
                else
                {
                    // For any other type, only the first bid-type option stays usable, so the list
                    // needs at least three items. The first price stays editable.
                    lblIPOType.Text = string.Empty;
                    rblBidType.SelectedIndex = 0;
                    rblBidType.Items[1].Enabled = false;
                    rblBidType.Items[2].Enabled = false;
                    txtQty2.Enabled = false;
                    txtQty3.Enabled = false;
                    txtPrice2.Enabled = false;
                    txtPrice3.Enabled = false;                    
                }
                
                string strRegistrar = GetRegistrar(objIPO.RegistrarId);
                lblRegistrar.Text = strRegistrar;
                lblRatingAgency.Text = objIPO.RatingAgency.ToUpper();
                lblIPORating.Text = objIPO.IPORating;
                lblFaceValue.Text = objIPO.FaceValue.ToString("0.00");
                lblTickSize.Text = objIPO.TickSize.ToString();
                // LoadBidDetails reads lblMktLot as the divisor and multiplier for its lot
                // arithmetic.
                lblMktLot.Text = objIPO.MarketLotQty.ToString();
                lblMinLot.Text = objIPO.MinLotQty.ToString();
                if (GenericConfigManager.IsAdminUser)
                {
                    GenericResponse objGRBank = IPOCommonMethods.GetActivebanks(SessionManager.GetLoggedinUser.UserInfo.WEBADMINConString);
                    ddlBank.DataSource = objGRBank.ResponseDataset.Tables[0];
                    ddlBank.DataTextField = "sBankName";
                    ddlBank.DataValueField = "sBankId";
                    ddlBank.DataBind();
                    // The "Select" item (-1) is inserted at index 0 after DataBind, so binding
                    // does not wipe it and it appears first.
                    ListItem li = new ListItem();
                    li.Text = "Select";
                    li.Value = "-1";
                    ddlBank.Items.Insert(0, li);
                }                
            }
        }
        catch (Exception Ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", System.Reflection.MethodBase.GetCurrentMethod().Name, GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, Ex);
        }
    }//End Method - SetIPOCommonDetails
}
