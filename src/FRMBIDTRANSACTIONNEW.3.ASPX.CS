using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Data;
using FT.GenericBL;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{
    private void DisablePageControls(Control ctrl)
    {
        foreach (Control dynControl in ctrl.Controls)
        {
            DisablePageControls(dynControl);

            if (dynControl is DropDownList)
            {
                ((DropDownList)dynControl).Enabled = false;
            }
            else if (dynControl is TextBox)
            {
                ((TextBox)dynControl).Enabled = false;
            }
            else if (dynControl is HyperLink)
            {
                ((HyperLink)dynControl).Enabled = false;
            }
            else if (dynControl is CheckBox)
            {
                ((CheckBox)dynControl).Enabled = false;
            }
            else if (dynControl is RadioButton)
            {
                ((CheckBox)dynControl).Enabled = false;
            }
            else if (dynControl is RadioButtonList)
            {
                ((RadioButtonList)dynControl).Enabled = false;
            }
            else if (dynControl is CheckBoxList)
            {
                ((CheckBoxList)dynControl).Enabled = false;
            }
            else if (dynControl is System.Web.UI.HtmlControls.HtmlInputRadioButton)
            {
                ((System.Web.UI.HtmlControls.HtmlInputRadioButton)dynControl).Disabled = true;
            }
            else if (dynControl is System.Web.UI.HtmlControls.HtmlInputImage)
            {
                ((System.Web.UI.HtmlControls.HtmlInputImage)dynControl).Disabled = true;
            }
            btnBack.Enabled = true;
            btnBid.Enabled = false;
            if (rblPaymentMode.SelectedValue == Convert.ToInt32(IPOPaymentMode.Cheque).ToString() ) //Cheque
            {
                txtChequeDate.Enabled = "N";
            }
            chkAgree.Checked = true;
        }
    }

    #region Events

    /// <summary>
    /// For validating user to existing client
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnGo_Click(object sender, EventArgs e)
    {
        lblErrorMsg.Text = string.Empty;
        try
        {
            string strClientId = string.Empty;
            string strGroupId = string.Empty;
            string offerexpirytime = string.Empty;
            if (GenericConfigManager.IsAdminUser)
            {
                if (hdnWalkinClient.Value.Trim() == "N")
                {
                    strClientId = ClientIdSearchUC.ClientId;
                    strGroupId = ClientIdSearchUC.GroupId;

                    //Inactive client cannot place bid
                    if (!ClientIdSearchUC.ValidateClientIdInactive(strClientId, strGroupId))
                    {
                        ShowCustomizedErrorMessage("Inactive client cannot place bid.", Page, GetType());
                        btnBid.Enabled = false;
                        return;
                    }

                    if (IsValidRegisteredClient(strClientId, strGroupId))
                    {
                        if (IsClientDetailsAvailable(strClientId, ClientIdSearchUC.GroupId, true))
                        {
                            if (!ValidateClientType(ddlClientType.SelectedItem.Text)) //with mapping to startbid
                            {
                                btnBid.Enabled = false;
                                ShowCustomizedErrorMessage("For the selected Client Type BSE OFS Code is not mentioned, so Bid Entry is not allowed", Page, GetType());
                            }
                            else
                            {
                                EnableClientId(false);
                               
                                //To set selected category in this case as 2nd category
                                //When page is loaded, the number of categories in dropdown list will be equal to all categories of IPO
                                //If any of the categories is not mapped to clienttype, it gets disabled
                                //Due to which, when Go button is clicked, it will get selecteditem as first category of dropdown list, even if not intended as select
                                //So after going through all validations, set the selection category by using hidden field value, which will be the selected category while Go
                               ddlIPOCategory.SelectedValue = hdSelectedCatgry.Value.ToString();
                                DateTime dtStartDate = Convert.ToDateTime(lblStartDate.Text);
                                DateTime dtEndDate = Convert.ToDateTime(lblEndDate.Text);

                                if( dtStartDate > DateTime.Now )
                                {
                                    ShowCustomizedErrorMessage("Bid can be submitted only on or after the Start date", Page, GetType());
                                    EnableClientId(false);
                                    btnBid.Enabled = false;
                                    if (chkWalkinClient.Checked)
                                    {
                                        txtClientName.Enabled = false;
                                    }
                                    return;
                                }
                                else
                                {
                                    EnableClientId(true);
                                    btnBid.Enabled = true;

                                    if (chkWalkinClient.Checked)
                                    {
                                        txtClientName.Enabled = true;
                                    }

                                    if (GenericConfigManager.IsAdminUser)
                                    {
                                        offerexpirytime = dtEndDate.ToString("dd-MM-yyyy");

                                        bool bAllowedForPostModification = IsIPOExpiredForPostModification(offerexpirytime, dtEndDate.ToString("HH:mm"));

                                        if (bAllowedForPostModification && dtEndDate >= DateTime.Now.Date)
                                        {
                                            if (!isAllowedPostApplication) // normal application.
                                            {
                                                ShowCustomizedErrorMessage("Offer has expired for the selected Category", Page, GetType());
                                                btnBid.Enabled = false;
                                                return;
                                            }
                                            else
                                            {
                                                //to disable option in gowhen selection is new application. will be enabled only for modify
                                                if (isAllowedPostApplication)
                                                {
                                                    btnBid.Enabled = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (dtEndDate < DateTime.Now.Date)
                                            {
                                                ShowCustomizedErrorMessage("Offer has expired for the selected Category", Page, GetType());
                                                btnBid.Enabled = false;
                                                return;
                                            }
                                            else
                                            {
                                                btnBid.Enabled = true;
                                            }
                                        }

                                        
                                    }
                                    else
                                    {
                                        if (dtEndDate < DateTime.Now)
                                        {
                                            ShowCustomizedErrorMessage("Offer has expired for the selected Category", Page, GetType());
                                            btnBid.Enabled = false;
                                            return;
                                        }
                                        else
                                        {
                                            btnBid.Enabled = true;
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            btnBid.Enabled = false;
                        }
                    }
                }

               
            }
            //added for direct bid without category
            if (hdOfferType.Value == ((int)IPOOfferType.Direct).ToString())
            {
                rblPaymentMode.Items[1].Attributes.CssStyle.Add("display", "none");
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "btnGo_Click",
                                         GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void BidType_SelectionChanged(Object sender, EventArgs e)
    {
        BindPriceOnBidTypeChange();
    }

    private class BID_TYPE
    {
        public const int BIDTYPE_NORMAL = 1;
        public const int BIDTYPE_CAPPED = 2;
        public const int BIDTYPE_STOPLOSS = 3;
    }

    /// <summary>
    /// Set amount field based on bid type
    /// </summary>
    private void BindPriceOnBidTypeChange()
    {
        bool bTextboxEnabled = true;

        int iBidType = Convert.ToInt32(rblBidType.SelectedItem.Value);

        switch (iBidType)
        {
            case BID_TYPE.BIDTYPE_NORMAL:
                bTextboxEnabled = true;
                break;
            case BID_TYPE.BIDTYPE_CAPPED:
                //Price is not editable for capped bid
                txtPrice1.Text = lblCapPrice.Text;
                txtQty2.Text = string.Empty;
                txtQty3.Text = string.Empty;
                txtQuantity2.Text = string.Empty;
                txtQuantity3.Text = string.Empty;
                txtPrice2.Text = string.Empty;
                txtPrice3.Text = string.Empty;
                txtAmt2.Text = string.Empty;
                txtAmt3.Text = string.Empty;
                bTextboxEnabled = false;
                break;
            case BID_TYPE.BIDTYPE_STOPLOSS:
                txtPrice1.Text = lblPartial.Text;
                txtQty2.Text = string.Empty;
                txtQty3.Text = string.Empty;
                txtQuantity2.Text = string.Empty;
                txtQuantity3.Text = string.Empty;
                txtPrice2.Text = string.Empty;
                txtPrice3.Text = string.Empty;
                txtAmt2.Text = string.Empty;
                txtAmt3.Text = string.Empty;
                bTextboxEnabled = false;
                break;
        }

        if (hdOfferType.Value == ((int)IPOOfferType.Direct).ToString())
        {

            txtQty2.Enabled = false;
            txtQty3.Enabled = false;
            txtPrice1.Enabled = bTextboxEnabled;
            txtPrice2.Enabled = false;
            txtPrice3.Enabled = false;
            lblMarginPay.Text = string.Empty;
            lblPayableAmt.Text = string.Empty;
            lblBestBidAmt.Text = string.Empty;
        }
        else
        {
            txtQty2.Enabled = bTextboxEnabled;
            txtQty3.Enabled = bTextboxEnabled;
            txtPrice1.Enabled = bTextboxEnabled;
            txtPrice2.Enabled = bTextboxEnabled;
            txtPrice3.Enabled = bTextboxEnabled;
            lblMarginPay.Text = string.Empty;
            lblPayableAmt.Text = string.Empty;
            lblBestBidAmt.Text = string.Empty;
        }
    }

    protected void ddlBeneficiaryId_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        strDPBenefLabel1 = BENEFICIARY_ID;
        strDPBenefLabel2 = DP_ID;
        #region MANUAL CLIENT ONSELECTION
        if (ddlBeneficiaryId.SelectedValue != "-1" && ddlBeneficiaryId.SelectedValue != "-100")
        {
            ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
            txtDPId.Text = ddlDPId.SelectedItem.Text;

            if (ddlSearch.SelectedValue == "P")
            {
                BindManualClientDetails(txtSearchText.Text,  ddlBeneficiaryId.SelectedValue, true);
            }
        }
        #endregion
        //Show hidden panel - DP ID and BENEFICIARY ID TEXT BOX
        if(ddlBeneficiaryId.SelectedValue == "-100")
        {
            strSearchPanNo = txtPanNo.Text;
            txtDPId.Visible = false;
            DPSearchUC1.Visible = true;
            ddlBeneficiaryId.Visible = false;
            txtSearchBeneficiaryId.Visible = true;
            txtSearchBeneficiaryId.Text = string.Empty;
            DPSearchUC1.DP = string.Empty;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Used to validate the existing client user for backoffice and frontoffice
    /// </summary>
    /// <param name="strClientId"></param>
    /// <param name="strGroupId"></param>
    /// <returns></returns>
    private bool IsValidRegisteredClient(string strClientId, string strGroupId)
    {
        GenericResponse objGenericRes = new GenericResponse();
        objGenericRes.ResponseStatus = true;
        try
        {      
            if (GenericConfigManager.IsAdminUser)
            {
                if (!ClientIdSearchUC.ValidateClientIdInactive(strClientId, strGroupId))
                {
                    objGenericRes.Messages.Add(MsgManager.GetMsgCodeValue("WA287"));
                    objGenericRes.ResponseStatus = false;
                }
                else if (!ClientIdSearchUC.ValidateProductAllowed(strClientId, ClientIdSearchUC.GroupId, (int)ProductType.IPO))
                {
                    objGenericRes.Messages.Add(MsgManager.GetMsgCodeValue("IPO14"));
                    objGenericRes.ResponseStatus = false;
                }
                                
                else if (!ValidateMappedClientType(strClientId, strGroupId, lblIPOCode.Text))
                {
                    objGenericRes.Messages.Add("Selected Client Type is not Mapped with this IPO/FPO, so Bid Entry is not allowed");
                    objGenericRes.ResponseStatus = false;
                }
                if (hdOfferType.Value == "3" && !(ClientIdSearchUC.ValidateUCC(strClientId, strGroupId)))
                {
                    objGenericRes.Messages.Add(MsgManager.GetMsgCodeValue("IPO33"));
                    objGenericRes.ResponseStatus = false;
                }

                
            }

        }
        catch (Exception ex)
        {
            objGenericRes.ResponseStatus = false;
            objGenericRes.Messages.Add(MsgManager.GetMsgCodeValue("IPO11"));
            FT.GenericBL.ErrorLog.WriteLog("frmBidTransaction.aspx", "IsValidRegisteredClient",
                                            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        if (!objGenericRes.ResponseStatus)
        {
            SetErrorMessage(objGenericRes);
        }

        return objGenericRes.ResponseStatus;
    }

    ///<summary>
    /// To validate for Mapped Client Type
    ///</summary>
    ///<param name="strClientId"></param>
    ///<param name="strGroupId"></param>
    /// <param name="strIPOCode"></param>
    /// <returns></returns>
    private bool ValidateMappedClientType(String strClientId, string strGroupId, String strIPOCode)
    {
        bool isMappedClientType = false;
        GenericResponse objGenericRes = new GenericResponse();
        FT.IPOBL.UserDetails user;
        user = new FT.IPOBL.UserDetails(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

        user.ClientId = strClientId;
        user.GroupId = strGroupId;
        objGenericRes = user.GetRegisteredClientDetails(strClientId, strGroupId, FT.SessionManager.GetLoggedinUser.UserInfo.OMConString, FT.SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, "");
        if ((objGenericRes != null) && (objGenericRes.ResponseDataset != null))
        {
            string strClientType = user.ClientType;
            FT. IPOBL.ClientType objClientType = new FT.IPOBL.ClientType(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            objGenericRes = objClientType.GetClientTypeMappedList(strIPOCode, (int)IPOOfferMasterStatus.FutureOffers, false,-1);
            if (objGenericRes.ResponseDataset != null)
            {
                for (int i = 0; i < objGenericRes.ResponseDataset.Tables[0].Rows.Count; i++)
                {
                    string strClientTypes = (objGenericRes.ResponseDataset.Tables[0].Rows[i]["sClientTypeCode"].ToString());//P,S,L
                    string[] clientTypes = strClientTypes.Split(',');
                    foreach (string strValue in clientTypes)
                    {
                        if (strValue == strClientType)
                        {
                            isMappedClientType = true;
                            break;
                        }
                    }
                }
            }
        }
        return isMappedClientType;

    }

    /// <summary>
    /// Adding a second IsClientDetailsAvailable method for checking the client type of the user,
    /// so that restricted categories(that is the Category to which client type is not mapped) can be later disabled.
    /// To obtain the client type of the client
    /// </summary>
    /// <param name="strClientId"></param>
    /// <param name="strGroupId"></param>
    /// <returns></returns>
    private bool IsClientDetailsAvailable(string strClientId, string strGroupId, bool bSetDetails)
    {
        string clientType = string.Empty;
        GenericResponse objGenericRes = new GenericResponse();
        try
        {
            FT.IPOBL.UserDetails user;
            user = new FT.IPOBL.UserDetails(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);

            user.ClientId = strClientId;
            user.GroupId = strGroupId;
            objGenericRes = user.GetRegisteredClientDetails(strClientId, strGroupId, FT.SessionManager.GetLoggedinUser.UserInfo.OMConString, FT.SessionManager.GetLoggedinUser.UserInfo.PGWDBConString,"");

            GenericResponse objclienttype = FT.IPOBL.Transaction.GetClientTypeforIPO(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, hdnIPOCode.Value);
            if (objclienttype.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                bool flag = false;
                for (int count = 0; count < objclienttype.ResponseDataset.Tables[0].Rows.Count; count++)
                {
                    clientType = objclienttype.ResponseDataset.Tables[0].Rows[count][0].ToString();
                    clientType = "," + clientType + ",";
                    if (clientType.Contains("," + user.ClientType + ","))
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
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

            if (bSetDetails && objGenericRes.ResponseDataset != null)
            {
                objGenericRes.ResponseStatus = SetClientDetails(user, objGenericRes.ResponseStatus);

                if ((IPOConfigManager.IPO_PAYMENT_MODES == "1" || IPOConfigManager.IPO_PAYMENT_MODES == "3") && IPOConfigManager.IPO_ASBA_POPULATE_DEFAULT_BANK == "ON")
                {
                    SetASBADefaultBank(objGenericRes.ResponseDataset);//populates the default ASBA bank
                }
            }
            else
            {
                hidClientType.Value = string.Empty; // To clear the session clienttype for new application 
            }
            
        }
        catch (Exception ex)
        {
            objGenericRes.ResponseStatus = false;
            objGenericRes.Messages.Add(MsgManager.GetMsgCodeValue("IPO11"));
            FT.GenericBL.ErrorLog.WriteLog("frmBidTransaction.aspx", "IsClientDetailsAvailable",
                                            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        if (!objGenericRes.ResponseStatus)
        {
            SetErrorMessage(objGenericRes);
        }

        return objGenericRes.ResponseStatus;
    }

    private bool SetClientDetails(FT.IPOBL.UserDetails user, bool bValid)
    {
        string strClientName = string.Empty, strErrorMsg = string.Empty;
        if (user.FirstName != null)
        {
            strClientName += user.FirstName;
        }
        if (user.LastName != null)
        {
            strClientName += " " + user.LastName;
        }
        txtClientName.Text = strClientName;
        txtBroker.Text = string.Empty;
        txtPanNo.Text = user.PAN;
        if (user.CustodianCode != string.Empty)
        {
        ddlIPOCustodianCode.SelectedValue = user.CustodianCode;
        }
        txtAddress.Text = user.Address1;

        txtSubBroker.Text = user.SubBrokerCode;

        if (bValid)
        {
            BindMappedClientType();
            try
            {
                if (ddlClientType.Items.FindByValue(user.ClientType) != null)
                {
                ddlClientType.SelectedValue = user.ClientType;
            }
                else
                {
                    strErrorMsg = "<br/><li>Selected user client type is not allowed for this IPO";
                    ShowCustomizedErrorMessage(strErrorMsg, Page, GetType());
                    return false;
                }
            }
            catch (Exception)
            {
                //No need to show any error messages
            }
            ddlClientType.Enabled = false;
            hidClientType.Value = ddlClientType.SelectedValue; // To retain clienttype after Enable/Disable

            // For favoring FPO offer
            if ( Convert.ToInt32(ddlIPOCategory.SelectedValue) == (int)IPOOfferCatg.FavorGoldCardHolders)
            {
                if (!GenericConfigManager.IsAdminUser)
                {
                    ddlIPOCategory.Enabled = false;
                    ddlClientType.Enabled = false;
                }
            }

        }
        if (user.BeneficiaryDetails != null)
        {
            ddlBeneficiaryId.DataSource = user.BeneficiaryDetails;
           
            if (FT.GenericBL.GenericConfigManager.IsAdminUser)
            {
                ddlBeneficiaryId.DataTextField = "sClientBeneficiaryIdNRemark";
            }
            else
            {
                ddlBeneficiaryId.DataTextField = "sClientBeneficiaryId";
            }

            ddlBeneficiaryId.DataValueField = "sClientBeneficiaryId";
            ddlBeneficiaryId.DataBind();
            if (ddlBeneficiaryId.SelectedItem.Value != "-1")
            {
                BindDPId(user.BeneficiaryDetails);
                ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
            }
        }
        if (hdOfferType.Value == ((int)IPOOfferType.Direct).ToString())
        {
            BindUCC();
        }
        lblAvailAmt.Text = user.IPOBalance.ToString("0.00");
        return true;
    }

    private void SetASBADefaultBank(System.Data.DataSet dsUserDetails)
    {
        if (dsUserDetails.Tables.Count > 0)
        {
            rblPaymentMode.SelectedValue = Convert.ToInt32(IPOPaymentMode.ASBA).ToString();
                ddlASBABank.ClearSelection();
                    foreach (System.Data.DataRow dsBank in dsUserDetails.Tables[2].Rows)
                    {
                        if (ddlASBABank.Items.FindByValue(System.Convert.ToString(dsBank["sBankId"])) != null)
                        {
                            string userBranch = System.Convert.ToString(dsBank["sBankBranchCity"]).Trim().ToUpper();
                            ddlASBABank.SelectedValue = System.Convert.ToString(dsBank["sBankId"]);
                            txtASBAAccountNo.Text = System.Convert.ToString(dsBank["sAccountNo"]);
                            ddlASBABank_SelectedIndexChanged(null, null);
                            if (userBranch != "")
                            {
                                foreach (ListItem li in ddlASBALocation.Items)
                                {
                                    if (li.Text.Trim().ToUpper() == userBranch)
                                    {
                                        ddlASBALocation.SelectedValue = li.Value;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
        }
    }
    public void EnableClientId(bool bValue)
    {
        if (FT.GenericBL.GenericConfigManager.IsAdminUser)
        {
            ClientIdSearchUC.Enabled = bValue;
            btnGo.Enabled = bValue;

            //Added to stop walkinclient when IPO is direct
            if (hdOfferType.Value == ((int)IPOOfferType.Direct).ToString())
            {
                chkWalkinClient.Enabled = false;
            }
            else
            {
                chkWalkinClient.Enabled = bValue;
            }

            SetACLRestrictions();
        }
    }


    protected void cvTransaction_ServerValidate(object source, ServerValidateEventArgs args)
    {
        try
        {
            string strErrorMsg = string.Empty;
            bool isValidUser = true;
            lblErrorMsg.Text = string.Empty;

            if (hdnBidMode.Value == Convert.ToInt32(BidMode.NewBids).ToString() || hdBidStatus.Value == "PIR" || hdBidStatus.Value == "PIMR")
            {
                isValidUser = ValidateUserDetails(ref strErrorMsg);
            }

            bool isValidBid = true;
            if (isValidUser)
            {
                isValidBid = ValidateBidDetails(ref strErrorMsg);
            }

            bool isValidPayment = true;
            if (isValidUser)
            {
                if (isValidBid)
                {
                    isValidPayment = ValidatePaymentDetails(ref strErrorMsg);
                }
            }

            bool isValidApplicationNo = true;
            if (isValidUser)
            {
                if (isValidBid)
                {
                    if (isValidPayment)
                    {
                        if (GenericConfigManager.IsAdminUser && chkWalkinClient.Checked)
                        {
                            if (txtApplicationNo.Text == string.Empty)
                            {
                                isValidApplicationNo = false;
                                strErrorMsg += "<br/><li> Please enter Application No";
                            }
                            if (!revApplicationNo.IsValid)
                            {
                                isValidApplicationNo = false;
                                strErrorMsg += "<br/><li>" + revApplicationNo.ErrorMessage;
                            }
                        }
                    }
                }
            }

            if (isValidUser)
            {
                if (isValidBid)
                {
                    if (isValidPayment)
                    {
                        if (isValidApplicationNo)
                        {
                            if (!chkAgree.Checked)
                            {
                                isValidBid = false;
                                strErrorMsg += "<br/><li>Click on I Agree to accept the terms and conditions before placing the bid";
                            }
                        }
                    }
                }
            }


            if ((chkExternalApp.Checked) && (txtApplicationNo.Text.Length < 8))
            {
                isValidBid = false;
                strErrorMsg += MsgManager.GetMsgCodeValue("IPO32");
            }


            if (strErrorMsg.Length > 0)
            {
                args.IsValid = false;
                ShowCustomizedErrorMessage(strErrorMsg, Page, GetType());
            }
            else
                args.IsValid = true;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "cvTransaction_ServerValidate",
                                        GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

    }

    private bool ValidateUserDetails(ref string strErrorMsg)
    {
        bool isValidUser = true;

        try
        {
            if (GenericConfigManager.IsAdminUser)
            {

                string strClientId = ClientIdSearchUC.ClientId;
                string strGroupId = ClientIdSearchUC.GroupId;

                if (strClientId == string.Empty && !chkWalkinClient.Checked)
                {
                    isValidUser = false;
                    strErrorMsg += "<br/><li>Please enter Client Id";
                }
                else if (chkWalkinClient.Checked)
                {
                    if (ClientIdSearchUC.GroupIdControl.Items[ClientIdSearchUC.GroupIdControl.SelectedIndex].Text == "Select")
                    {
                        isValidUser = false;
                        strErrorMsg += "<br/><li>Please select Group Id";
                    }
                    if (!revClientName.IsValid)
                    {
                        isValidUser = false;
                    }

                    string strDP = string.Empty;

                    if (DPSearchUC.DP == string.Empty)
                    {
                        isValidUser = false;
                        strErrorMsg += "<br/><li>Please enter DP Id";
                    }
                    else if (DPSearchUC.DP.IndexOf('-') == -1)
                    {
                        isValidUser = false;
                        strErrorMsg += "<br/><li>Please enter valid DP Id";
                    }
                    else if (DPSearchUC1.Visible)
                    {
                        strDP = DPSearchUC1.DP.Substring(0, DPSearchUC1.DP.IndexOf('-'));
                    }
                    else
                    {
                        strDP = DPSearchUC.DP.Substring(0, DPSearchUC.DP.IndexOf('-'));
                    }

                    if (hdSearch.Value == "S")//s:Search 
                    {
                        if (txtBeneficiaryId.Text == string.Empty)
                        {
                            isValidUser = false;
                            strErrorMsg += "<br/><li>Please enter Beneficiary Id";
                        }
                        else if (strDP != string.Empty)
                        {
                            string strDPType = string.Empty;
                            if (strDP.Substring(0, 2) == "IN")
                                strDPType = "NSDL";
                            else
                                strDPType = "CDSL";
                            if ((strDPType == "NSDL" && txtBeneficiaryId.Text.Length != 8) || (strDPType == "CDSL" && txtBeneficiaryId.Text.Length != 16))
                            {
                                isValidUser = false;
                                strErrorMsg += "<br/><li>Please enter correct Beneficiary Id";
                            }
                            else if (strDPType != "NSDL" && txtBeneficiaryId.Text.IndexOf(strDP) != 0)
                            {
                                isValidUser = false;
                                strErrorMsg += "<br/><li>First 8 characters of Beneficiary Id should match DP Id";
                            }
                        }
                    }
                    else if (hdSearch.Value == "P" || hdSearch.Value == "B")//b : ManageBeneficiary
                    {
                        if (ddlBeneficiaryId.SelectedValue == string.Empty)
                        {
                            isValidUser = false;
                            strErrorMsg += "<br/><li>Please enter Beneficiary Id";
                        }
                        else if (strDP != string.Empty)
                        {
                            string strDPType = string.Empty;
                            if (strDP.Substring(0, 2) == "IN")
                                strDPType = "NSDL";
                            else
                                strDPType = "CDSL";
                            if (strDPType != "NSDL" && (DPSearchUC1.Visible ? txtSearchBeneficiaryId.Text : ddlBeneficiaryId.SelectedValue).IndexOf(strDP) != 0)
                            {
                                isValidUser = false;
                                strErrorMsg += "<br/><li>First 8 characters of Beneficiary Id should match DP Id";
                            }
                        }
                    }

                    
                    if (!rfvPanNo.IsValid)
                    {
                        isValidUser = false;
                        strErrorMsg += "<br/><li>" + rfvPanNo.ErrorMessage;
                    }
                    if (!revPanNo.IsValid)
                    {
                        isValidUser = false;
                        strErrorMsg += "<br/><li>" + revPanNo.ErrorMessage;
                    }
                }
                else if (!ClientIdSearchUC.ValidateClientId(strClientId, strGroupId))
                {
                    isValidUser = false;
                    strErrorMsg += "<br/><li>" + MsgManager.GetMsgCodeValue("WA287");
                }
                else if (!ClientIdSearchUC.ValidateProductAllowed(strClientId, strGroupId, (int)ProductType.IPO))
                {
                    isValidUser = false;
                    strErrorMsg += "<br/><li>" + MsgManager.GetMsgCodeValue("IPO14");
                }
                else if (!IsClientDetailsAvailable(strClientId, strGroupId, false))
                {
                    isValidUser = false;
                    strErrorMsg += "<br/><li>Client details not available";
                }
            }
        }
        catch (Exception ex)
        {
            isValidUser = false;
            ErrorLog.WriteLog("frmBidTransaction.aspx", "ValidateUser",
                                       GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return isValidUser;
    }
    #endregion
}
