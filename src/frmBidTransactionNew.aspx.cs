/*
 * Code-behind for an IPO bid entry form that fills the client-type dropdown, attaches client-side
 * script handlers, switches fields between editable, read-only and hidden, and works out each bid
 * row's share quantity, amount and discounted payable amount. Most methods branch on the same page
 * state: whether the user is an admin, the walk-in client checkbox, the IPO category, the bid type
 * radio list, the IPO type label and the bid status in hdBidStatus. The three bid rows share one
 * calculation path: a quantity or price change on the server runs SetBidQuantityAmount for that
 * row, and it then calls CalculateMarginAmount. That routine fills the quantity and amount labels
 * before the payable step, because the flat-discount formula reads them back.
 * CalculateBestBidAmount and CalculateBestBidQuantity pick the largest of the three rows and treat
 * empty boxes as zero.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using FT.IPOBL;
using FT.GenericBL;
using System.Security.Cryptography;
using System.Web.SessionState;

public partial class IPO_frmBidTransactionNew : FT.BasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Rebuilds ddlClientType in one of three ways. If the walk-in box is ticked and hdnBidMode is
    /// "1", it offers a single EMPLOYEE item for category "4"; otherwise it parses a
    /// comma-separated "code|name" string from Transaction.GetClientTypeforIPO, which takes the IPO
    /// code from hdnIPOCode. In every other case, category "4" again yields only EMPLOYEE, and any
    /// other category binds the mapped list for that category and strIPOCode. Any exception is
    /// logged and swallowed, so the dropdown can be left cleared and empty.
    /// </summary>
    private void BindClientType(string strIPOCode)
    {
        try
        {
            // Both conditions must hold together; a walk-in client with any other bid mode falls
            // through to the category-based branches below.
            if (this.chkWalkinClient.Checked && this.hdnBidMode.Value == "1")
            {
                if (this.ddlIPOCategory.SelectedValue == "4")
                {
                    this.ddlClientType.Items.Clear();
                    ListItem li = new ListItem();
                    li.Value = "EMP";
                    li.Text = "EMPLOYEE";
                    ddlClientType.Items.Insert(0, li);
                }
                else
                {
                    this.ddlClientType.Items.Clear();
                    GenericResponse objGenResponse;
                    // The IPO code comes from the hidden field here, not from the strIPOCode
                    // argument, so hdnIPOCode must already be set before this branch runs.
                    objGenResponse = Transaction.GetClientTypeforIPO(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, this.hdnIPOCode.Value);

                    ClientType objIPOClientType = new ClientType(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                    DataTable ObjIpoClientTypeTable = objIPOClientType.ProcessIPOClientTypeName(objGenResponse.ResponseDataset);
                    // Only the first row's ClientTypeCodeName is read, and an empty table makes
                    // Rows[0] throw into the catch. The value is expected to look like
                    // "X|Name1,Y|Name2", which becomes two dropdown rows.
                    string sIPOClientType = ObjIpoClientTypeTable.Rows[0]["ClientTypeCodeName"].ToString();

                    string[] sClientTypeCodeNames = sIPOClientType.Split(',');

                    DataTable dtClientTypes = new DataTable();
                    dtClientTypes.Columns.Add("sClientTypeCode");
                    dtClientTypes.Columns.Add("sClientTypeName");

                    foreach (string sClientTypeCodeName in sClientTypeCodeNames)
                    {
                        // Every comma-separated entry needs a '|'. An entry without one makes
                        // sCodeName[1] throw, and the catch then logs it while the dropdown stays
                        // cleared and unbound.
                        string[] sCodeName = sClientTypeCodeName.Split('|');
                        string sClientTypeCode = sCodeName[0];
                        string sClientTypeName = sCodeName[1];

                        var row = dtClientTypes.NewRow();
                        row["sClientTypeCode"] = sClientTypeCode;
                        row["sClientTypeName"] = sClientTypeName;
                        dtClientTypes.Rows.Add(row);

                    }

                    // The built table uses the same column names as the mapped-list path below, so
                    // both paths bind with identical text and value fields.
                    this.ddlClientType.DataSource = dtClientTypes;
                    this.ddlClientType.DataTextField = "sClientTypeName";
                    this.ddlClientType.DataValueField = "sClientTypeCode";
                    this.ddlClientType.DataBind();
                }
            }
            else if (this.ddlIPOCategory.SelectedValue == "4")
            {
                this.ddlClientType.Items.Clear();
                ListItem li = new ListItem();
                li.Value = "EMP";
                li.Text = "EMPLOYEE";
                ddlClientType.Items.Insert(0, li);
            }
            else
            {
                this.ddlClientType.Items.Clear();
                ClientType objClientType = new ClientType(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                // Convert.ToInt32 throws on a non-numeric category value, and a dataset with no
                // tables fails on Tables[0]; either case ends in the catch with an empty dropdown.
                GenericResponse objGenResponse = objClientType.GetMappedClientTypeList(Convert.ToInt32(this.ddlIPOCategory.SelectedValue), strIPOCode, true);
                if (objGenResponse != null && objGenResponse.ResponseDataset != null && objGenResponse.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    this.ddlClientType.DataSource = objGenResponse.ResponseDataset.Tables[0];
                    this.ddlClientType.DataTextField = "sClientTypeName";
                    this.ddlClientType.DataValueField = "sClientTypeCode";
                    this.ddlClientType.DataBind();
                }
            }

            // The saved choice is found by its code and restored only for non-walk-in clients.
            if (!this.chkWalkinClient.Checked && hidClientType.Value != string.Empty && this.ddlClientType.Items.FindByValue(hidClientType.Value) != null)
            {
                this.ddlClientType.SelectedValue = hidClientType.Value;
            }
        }
        catch (Exception objExp)
        {
            FT.GenericBL.ErrorLog.WriteLog("frmBidTransaction.aspx", "BindClientType", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, objExp);
        }

    }
    /// <summary>
    /// Entry point for filling the client types. It reads IPOCode from the query string, so a
    /// missing parameter throws and is only logged. Non-admin users go through BindClientType.
    /// Admin users get a single "code|name" list from GetClientTypeMappedList, then the returned
    /// default, then the saved hidClientType choice, with later selections overriding earlier ones.
    /// </summary>
    private void BindMappedClientType()
    {
        try
        {
      
            string strIPOCode = Request.QueryString["IPOCode"].ToString().Trim();
            if (!GenericConfigManager.IsAdminUser)
            {
                BindClientType(strIPOCode);
            }
            else
            {
                // The category's display text is passed rather than its value. When the text is
                // empty, the call below passes -1 instead.
                string iC = ddlIPOCategory.SelectedItem.Text.ToString();
                GenericResponse objGenericClientType = new GenericResponse();
                ClientType ct = new ClientType(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                if (iC != "")
                {
                    objGenericClientType = ct.GetClientTypeMappedList(strIPOCode, 1, false, iC);
                }
                else
                {
                    objGenericClientType = ct.GetClientTypeMappedList(strIPOCode, 1, false, -1);
                }

                if (objGenericClientType != null && objGenericClientType.ResponseDataset != null)
                {
                    // Only row 0 is used, and a result with no rows throws into the catch. That
                    // row supplies both the packed code-name list and the default code.
                    string sClientTypeCodeName = objGenericClientType.ResponseDataset.Tables[0].Rows[0]["ClientTypeCodeName"].ToString();
                    string sDefault = objGenericClientType.ResponseDataset.Tables[0].Rows[0]["sDefault"].ToString();
                    string[] sClientTypeCodeNames = sClientTypeCodeName.Split(',');

                    DataTable dtClientTypes = new DataTable();
                    dtClientTypes.Columns.Add("sClientTypeCode");
                    dtClientTypes.Columns.Add("sClientTypeName");

                    // As in BindClientType, an entry without a '|' throws on sCodeName[1] and
                    // stops the whole binding.
                    foreach (string sScripCodeName in sClientTypeCodeNames)
                    {
                        string[] sCodeName = sScripCodeName.Split('|');
                        string sClientTypeCode = sCodeName[0];
                        string sClientTypeName = sCodeName[1];

                        var row = dtClientTypes.NewRow();
                        row["sClientTypeCode"] = sClientTypeCode;
                        row["sClientTypeName"] = sClientTypeName;
                        dtClientTypes.Rows.Add(row);
                    }

                    this.ddlClientType.DataSource = dtClientTypes;
                    this.ddlClientType.DataTextField = "sClientTypeName";
                    this.ddlClientType.DataValueField = "sClientTypeCode";
                    this.ddlClientType.DataBind();

                    // sDefault has to be one of the codes just bound. If it is not, the
                    // DropDownList setter throws and the catch skips the saved-choice restore
                    // below.
                    if (sDefault != "")
                    {
                        this.ddlClientType.SelectedValue = sDefault;
                    }
                }
                // This runs after the default is applied, so for non-walk-in clients a saved
                // choice that still exists in the list wins over sDefault.
                if (!this.chkWalkinClient.Checked && hidClientType.Value != string.Empty && this.ddlClientType.Items.FindByValue(hidClientType.Value) != null)
                {
                    this.ddlClientType.SelectedValue = hidClientType.Value;
                }
            }
        }
        catch (Exception objExp)
        {
            FT.GenericBL.ErrorLog.WriteLog("frmBidTransaction.aspx", "BindClientType", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, objExp);
        }
    }
    /// <summary>
    /// Attaches browser-side handlers to the form controls. Admin users also get key filters on
    /// client, cheque, PAN and beneficiary boxes and the walk-in toggle. Every user gets the
    /// category change handler, quantity key filters and the OnChange recalculation scripts for the
    /// three bid rows.
    /// </summary>
    private void AddJavaScriptAttributes()
    {
        if (FT.GenericBL.GenericConfigManager.IsAdminUser)
        {
            this.chkWalkinClient.Attributes.Add("onclick", "javascript:ToggleWalkinClient();");
            this.txtChequeNo.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
            this.txtMICRNo.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
            this.txtClientName.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event,1);");
            this.txtBroker.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event);");
            this.txtSubBroker.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event);");
            this.txtPanNo.Attributes.Add("onkeypress", "javascript:return Text_NumAlphaKeyPress(event);");
            this.txtApplicationNo.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
            // The group-id control of the search user control is checked for null, so the onchange
            // hook is only attached when that control exists.
            if (this.ClientIdSearchUC.GroupIdControl != null)
            {
                this.ClientIdSearchUC.GroupIdControl.Attributes.Add("onchange", "javascript:EnableClientTextBx();");
            }
            this.txtBeneficiaryId.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
            this.txtSearchBeneficiaryId.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
        }
        this.ddlIPOCategory.Attributes.Add("onChange", "javascript:IPOCategoryChanged();");
        this.txtQty1.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
        this.txtQty2.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
        this.txtQty3.Attributes.Add("onkeypress", "javascript:return Text_NumKeyPressIPO(event);");
        if (FT.GenericBL.GenericConfigManager.IsAdminUser)
        {
            // Admin pages call NumDeciKeyPressIPO(event, '2'), while the others call
            // NumDeciKeyPress('2', event). The argument order differs between the two, so swapping
            // only the function name would pass the arguments the wrong way round.
            txtPrice1.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPressIPO(event, '2');");
            txtPrice2.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPressIPO(event, '2');");
            txtPrice3.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPressIPO(event, '2');");
            txtCalcPrice.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPressIPO(event,'2');");
            txtInvstAmt.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPressIPO(event,'2');");
        }
        else
        {
            txtPrice1.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPress('2', event);");
            txtPrice2.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPress('2', event);");
            txtPrice3.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPress('2', event);");
            txtCalcPrice.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPress('2', event);");
            txtInvstAmt.Attributes.Add("onkeypress", "javascript:return NumDeciKeyPress('2', event);");
        }
        // The script arguments are built from ClientID so they match the rendered element ids. For
        // row 1, a quantity change first runs CalculateOrderQuantity(qty1, quantity1) and then
        // CalculateBidValue(qty1, price1, amt1, payable1). A price change below runs only the
        // bid-value script.
        this.txtQty1.Attributes.Add("OnChange", "javascript:CalculateOrderQuantity('" + this.txtQty1.ClientID + "','" + this.txtQuantity1.ClientID + "');CalculateBidValue('" + this.txtQty1.ClientID + "','" + this.txtPrice1.ClientID + "','" + this.txtAmt1.ClientID + "','" + this.txtPayableAmt1.ClientID + "');");
        this.txtPrice1.Attributes.Add("OnChange", "javascript:CalculateBidValue('" + this.txtQty1.ClientID + "','" + this.txtPrice1.ClientID + "','" + this.txtAmt1.ClientID + "','" + this.txtPayableAmt1.ClientID + "');");
        this.txtQty2.Attributes.Add("OnChange", "javascript:CalculateOrderQuantity('" + this.txtQty2.ClientID + "','" + this.txtQuantity2.ClientID + "');CalculateBidValue('" + this.txtQty2.ClientID + "','" + this.txtPrice2.ClientID + "','" + this.txtAmt2.ClientID + "','" + this.txtPayableAmt2.ClientID + "');");
        this.txtPrice2.Attributes.Add("OnChange", "javascript:CalculateBidValue('" + this.txtQty2.ClientID + "','" + this.txtPrice2.ClientID + "','" + this.txtAmt2.ClientID + "','" + this.txtPayableAmt2.ClientID + "');");
        this.txtQty3.Attributes.Add("OnChange", "javascript:CalculateOrderQuantity('" + this.txtQty3.ClientID + "','" + this.txtQuantity3.ClientID + "');CalculateBidValue('" + this.txtQty3.ClientID + "','" + this.txtPrice3.ClientID + "','" + this.txtAmt3.ClientID + "','" + this.txtPayableAmt3.ClientID + "');");
        this.txtPrice3.Attributes.Add("OnChange", "javascript:CalculateBidValue('" + this.txtQty3.ClientID + "','" + this.txtPrice3.ClientID + "','" + this.txtAmt3.ClientID + "','" + this.txtPayableAmt3.ClientID + "');");
    }
    #region "Page_Code"

    /// <summary>
    /// Sets which client fields can be edited after EnableDisablePaymentFields has run. Only an
    /// admin with the walk-in box ticked gets editable name, broker, sub-broker, PAN, custodian and
    /// address fields, plus a free-text beneficiary id with DP search. Everyone else has them
    /// disabled. A "Fixed" IPO then locks the bid rows down to row 1 at the floor price.
    /// </summary>
    private void EnableDisableFields()
    {
        // The initial true is always overwritten by one of the two branches below.
        bool enableFields = true;
        EnableDisablePaymentFields();
        if (FT.GenericBL.GenericConfigManager.IsAdminUser && chkWalkinClient.Checked)
        {
            enableFields = true;
            ddlBeneficiaryId.Visible = false;
            txtBeneficiaryId.Visible = true;
            DPSearchUC.Visible = true;
            txtDPId.Visible = false;
            txtApplicationNo.Focus();
        }
        else
        {
            // Admins who are not walk-in pick the beneficiary from the dropdown and see the DP id
            // as text, while DP search is hidden.
            enableFields = false;
            if (FT.GenericBL.GenericConfigManager.IsAdminUser)
            {
                txtBeneficiaryId.Visible = false;
                ddlBeneficiaryId.Visible = true;
                DPSearchUC.Visible = false;
                txtDPId.Visible = true;
            }
            else
            {
                // For non-admin users the payment mode is reset to the first option on every call.
                rblPaymentMode.SelectedIndex = 0;
            }

            txtDPId.Enabled = false;
        }
        this.txtClientName.Enabled = enableFields;
        this.txtBroker.Enabled = enableFields;
        this.txtSubBroker.Enabled = enableFields;
        // When hdSearch is "P" the PAN box keeps whatever enabled state it already had.
        if (hdSearch.Value != "P")
            this.txtPanNo.Enabled = enableFields;

        this.ddlIPOCustodianCode.Enabled = enableFields;
        this.txtAddress.Enabled = enableFields;
        // For a fixed-price IPO, price 1 is taken from the floor-price label, and rows 2 and 3 are
        // cleared and disabled, so only quantity 1 stays editable.
        if (lblIPOType.Text == "Fixed")
        {
            this.txtPrice1.Text = this.lblFloorPrice.Text;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
        }
    }
    /// <summary>
    /// Locks the form for a bid that already exists. Client type, category and payment mode are
    /// disabled first. The admin walk-in branch can then re-enable category, client type and the
    /// client detail fields unless the status is "CF" or "M". For other admin and non-admin cases,
    /// dropdowns are swapped for read-only text boxes. After that come the bid-type rules, the
    /// fixed-price rule and the ASBA lock, in that order.
    /// </summary>
    private void DisableAllFields()
    {
        this.ddlClientType.Enabled = false;
        this.ddlIPOCategory.Enabled = false;
        this.rblPaymentMode.Enabled = false;
        if (FT.GenericBL.GenericConfigManager.IsAdminUser)
        {
            if (chkWalkinClient.Checked)
            {
                chkExternalApp.Enabled = false;

                ddlBeneficiaryId.Visible = false;
                txtBeneficiaryId_R.Visible = false;
                this.txtBeneficiaryId.Visible = true;
                this.txtDPId.Visible = false;
                this.txtApplicationNo.Enabled = false;

                // Only the statuses "CF" and "M" keep the walk-in client fields locked; any other
                // status, including an empty one, re-enables them along with category and client
                // type.
                if (this.hdBidStatus.Value != "CF" && this.hdBidStatus.Value != "M")
                {
                    this.txtBeneficiaryId.Enabled = true;
                    this.DPSearchUC.Enabled = true;
                    this.DPSearchUC.Focus();
                    this.txtPanNo.Enabled = true;
                    this.ClientIdSearchUC.Enabled = true;
                    this.ddlIPOCategory.Enabled = true;
                    this.txtBroker.Enabled = true;
                    this.txtSubBroker.Enabled = true;
                    this.txtAddress.Enabled = true;
                    this.txtClientName.Enabled = true;
                    this.ddlClientType.Enabled = true;
                }
                else
                {
                    this.txtBeneficiaryId.Enabled = false;
                    this.DPSearchUC.Enabled = false;
                    this.txtPanNo.Enabled = false;
                    this.ClientIdSearchUC.Enabled = false;
                    this.ddlIPOCategory.Enabled = false;
                    this.txtBroker.Enabled = false;
                    this.txtSubBroker.Enabled = false;
                    this.txtAddress.Enabled = false;
                    this.txtClientName.Enabled = false;
                    this.ddlClientType.Enabled = false;
                }
            }
            else
            {
                this.DPSearchUC.Visible = false;
                this.txtBeneficiaryId.Visible = false;

                this.txtBeneficiaryId_R.Visible = true;
                // The selected beneficiary is copied into the read-only text box before the
                // dropdown is hidden, so the value stays visible.
                this.txtBeneficiaryId_R.Text = this.ddlBeneficiaryId.SelectedValue;

                this.ddlBeneficiaryId.Visible = false;
                this.txtBeneficiaryId_R.Enabled = false;
                this.txtDPId.Enabled = false;
                this.txtPanNo.Enabled = false;
                chkExternalApp.Enabled = false;
                this.txtApplicationNo.Enabled = false;
                this.txtClientName.Enabled = false;
                this.txtBroker.Enabled = false;
                // A custodian value of "0" counts as no selection, and the text box then keeps its
                // previous text.
                if (this.ddlIPOCustodianCode.SelectedValue != "0")
                {
                    this.txtIPOCustodianCode.Text = this.ddlIPOCustodianCode.SelectedValue;
                }
                this.txtIPOCustodianCode.Visible = true;
                this.txtIPOCustodianCode.Enabled = false;
                this.ddlIPOCustodianCode.Visible = false;
                this.txtSubBroker.Enabled = false;
                this.txtAddress.Enabled = false;

            }
        }
        else
        {
            this.ddlBeneficiaryId.Enabled = false;
            this.txtDPId.Enabled = false;
            this.dvPaymentMode.Style.Add("display", "none");
            this.txtPanNo.Enabled = false;
            this.txtClientName.Enabled = false;
            this.txtBroker.Enabled = false;
            if (this.ddlIPOCustodianCode.SelectedValue != "0")
            {
                this.txtIPOCustodianCode.Text = this.ddlIPOCustodianCode.SelectedValue;
            }
            this.txtIPOCustodianCode.Visible = true;
            this.txtIPOCustodianCode.Enabled = false;
            this.ddlIPOCustodianCode.Visible = false;
            this.txtSubBroker.Enabled = false;
            this.txtAddress.Enabled = false;
        }
        // SelectedItem is dereferenced without a check, so a bid type list with nothing selected
        // throws here, and nothing in this method catches it.
        int bidType = Convert.ToInt32(this.rblBidType.SelectedItem.Value);
        if ( bidType == 1)
        {
            // For bid type 1, offer type "3" leaves only row 1 open, with an editable price. Any
            // other offer type opens all three rows. Quantity 1 is never changed here.
            if (this.hdOfferType.Value == "3")
            {
                this.txtQty2.Enabled = false;
                this.txtQty3.Enabled = false;
                this.txtPrice1.Enabled = true;
                this.txtPrice2.Enabled = false;
                this.txtPrice3.Enabled = false;
            }
            else
            {
                this.txtQty2.Enabled = true;
                this.txtQty3.Enabled = true;
                this.txtPrice1.Enabled = true;
                this.txtPrice2.Enabled = true;
                this.txtPrice3.Enabled = true;
            }
        }
        else if (bidType == 2)
        {
            // Bid type 2 fixes price 1 at the cap-price label and clears and disables rows 2 and
            // 3.
            this.txtPrice1.Text = lblCapPrice.Text;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
        }
        else if (bidType == 3)
        {
            // Bid type 3 does the same, but sets price 1 from lblPartial.
            this.txtPrice1.Text = lblPartial.Text;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
        }
        // This check runs after the bid-type block, so for a fixed IPO it replaces the type 2 or 3
        // price with the floor price and also disables price 1 for type 1.
        if (lblIPOType.Text == "Fixed")
        {
            this.txtPrice1.Text = this.lblFloorPrice.Text;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
        }
        //ASBA FIELDS MODIFICATION AND REVISION ALLOWED STATUS
        if (this.hdBidStatus.Value == "P" && FT.GenericBL.IPOConfigManager.IPO_ASBA_DETAILS_MODIFICATION_ALLOWED == "OFF" || this.hdBidStatus.Value == "CF" && FT.GenericBL.IPOConfigManager.IPO_ASBA_DETAILS_REVISION_ALLOWED == "OFF")
        {
            this.ddlASBALocation.Enabled = false;
            this.ddlASBABank.Enabled = false;
            this.txtASBABranchName.Enabled = false;
            this.txtASBAAccountNo.Enabled = false;
        }
    }
    /// <summary>
    /// Read-only variant of DisableAllFields. Client search, client type and every client detail
    /// field are disabled without any status check. For bid type 1 all three rows are opened
    /// regardless of offer type, and there is no ASBA step. The bid-type and fixed-price rules
    /// match DisableAllFields, with the fixed rule applied last.
    /// </summary>
    private void DisableReadonlyFields()
    {
        this.ClientIdSearchUC.Enabled = false;
        this.ddlClientType.Enabled = false;
        if (FT.GenericBL.GenericConfigManager.IsAdminUser)
        {
            if (chkWalkinClient.Checked)
            {
                this.ddlBeneficiaryId.Visible = false;
                this.txtDPId.Visible = false;
                this.txtApplicationNo.Enabled = false;
                this.txtBeneficiaryId.Enabled = false;
                this.DPSearchUC.Enabled = false;
                // Setting display:none still renders the payment-mode block but hides it, unlike
                // Visible = false, which would leave it out of the page.
                this.dvPaymentMode.Style.Add("display", "none");
            }
            else
            {
                this.txtBeneficiaryId.Visible = false;
                this.DPSearchUC.Visible = false;
                this.txtDPId.Enabled = false;
            }
        }
        else
        {
            this.ddlBeneficiaryId.Enabled = false;
            this.txtDPId.Enabled = false;
            this.dvPaymentMode.Style.Add("display", "none");
        }
        this.txtClientName.Enabled = false;
        this.txtBroker.Enabled = false;
        this.ddlIPOCustodianCode.Enabled = false;
        this.txtPanNo.Enabled = false;
        this.txtSubBroker.Enabled = false;
        this.txtAddress.Enabled = false;

        // As in DisableAllFields, a bid type list with nothing selected throws here uncaught.
        int bidType = Convert.ToInt32(this.rblBidType.SelectedItem.Value);
        if (bidType == 1)
        {
            this.txtQty2.Enabled = true;
            this.txtQty3.Enabled = true;
            this.txtPrice1.Enabled = true;
            this.txtPrice2.Enabled = true;
            this.txtPrice3.Enabled = true;
        }
        else if (bidType == 2)
        {
            this.txtPrice1.Text = lblCapPrice.Text;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
        }
        else if (bidType == 3)
        {
            this.txtPrice1.Text = lblPartial.Text;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
        }
        // Applied last, so a fixed IPO always ends with row 1 at the floor price and rows 2 and 3
        // cleared.
        if (lblIPOType.Text == "Fixed")
        {
            this.txtPrice1.Text = this.lblFloorPrice.Text;
            this.txtQty2.Text = string.Empty;
            this.txtQty3.Text = string.Empty;
            this.txtPrice2.Text = string.Empty;
            this.txtPrice3.Text = string.Empty;
            this.txtQty2.Enabled = false;
            this.txtQty3.Enabled = false;
            this.txtPrice1.Enabled = false;
            this.txtPrice2.Enabled = false;
            this.txtPrice3.Enabled = false;
        }
    }
    /// <summary>
    /// Each of the six change handlers passes its own row's quantity, price, share-quantity, amount
    /// and payable controls, so an edit in one row never touches another row's labels.
    /// </summary>
    protected void txtQuantity1_Changed(object sender, EventArgs e)
    {
        SetBidQuantityAmount(txtQty1, txtPrice1, txtQuantity1, txtAmt1, txtPayableAmt1);
    }
    protected void txtPrice1_Changed(object sender, EventArgs e)
    {
        SetBidQuantityAmount(txtQty1, txtPrice1, txtQuantity1, txtAmt1, txtPayableAmt1);
    }
    protected void txtQuantity2_Changed(object sender, EventArgs e)
    {
        SetBidQuantityAmount(txtQty2, txtPrice2, txtQuantity2, txtAmt2, txtPayableAmt2);
    }
    protected void txtPrice2_Changed(object sender, EventArgs e)
    {
        SetBidQuantityAmount(txtQty2, txtPrice2, txtQuantity2, txtAmt2, txtPayableAmt2);
    }
    protected void txtQuantity3_Changed(object sender, EventArgs e)
    {
        SetBidQuantityAmount(txtQty3, txtPrice3, txtQuantity3, txtAmt3, txtPayableAmt3);
    }
    protected void txtPrice3_Changed(object sender, EventArgs e)
    {
        SetBidQuantityAmount(txtQty3, txtPrice3, txtQuantity3, txtAmt3, txtPayableAmt3);
    }
    /// <summary>
    /// Works out one bid row in three separate try blocks, so a failure in one step blanks only
    /// that step's label. Shares are lots times market lot, and the amount is shares times price.
    /// The payable amount applies the discount for the selected category, either as a percentage of
    /// price when that category's flag is "1" or as a flat amount per share. Categories other than
    /// 1, 2, 3, 4 and 99 leave the payable label blank. CalculateMarginAmount runs at the end in
    /// every case.
    /// </summary>
    private void SetBidQuantityAmount(TextBox txtQuantity, TextBox txtPrice, Label lblQuantity, Label lblAmount, Label lblPayableAmt)
    {
        try
        {

            // Quantity is in lots. For example, 5 lots with a market lot of 30 gives 150. Empty or
            // non-numeric input throws, and the label is blanked.
            lblQuantity.Text = (Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text)).ToString();
        }
        catch (Exception)
        {
            lblQuantity.Text = string.Empty;
        }

        try
        {
          
            // Continuing the example at price 100.5: 5 × 30 × 100.5 = 15075, shown as "15075.00".
            lblAmount.Text = (Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text) * Convert.ToDouble(txtPrice.Text)).ToString("0.00");
        }
        catch (Exception)
        {
            lblAmount.Text = string.Empty;
        }

        // discount calculations29FEB2012
        try
        {
            // discounteddMoney stays empty unless one of the category branches below sets it.
            string discounteddMoney = string.Empty;
            string val = "";

            if (ddlIPOCategory.SelectedItem.Value == "1")
            {

                if (lblDiscountRetail.Text.Contains("%"))
                {
                    // When the label contains '%', its last character is removed before parsing,
                    // so "10%" is read as "10".
                    val = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                }
                else
                {
                    val = lblDiscountRetail.Text;
                }

                // Percentage discount on price. At price 100 with val 10, res1 is 10 and
                // finalPrice is 90, so 5 lots of 30 give 90 × 150 = 13500.
                if (hdnRetDiscountFlag.Value == "1")//incase of RII category
                {
                    double res1 = Convert.ToDouble(txtPrice.Text) * (Convert.ToSingle(val) / 100);     //res1 is price confirmation

                    double finalPrice = Convert.ToSingle(txtPrice.Text) - res1;    //after discount price          
                    discounteddMoney = Convert.ToString(finalPrice * Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text));//total amount after discount
                }
                else
                {
                    // Flat discount per share. This reads the amount and quantity labels set
                    // above, so those steps must stay first. With amount 15075, val 2 and quantity
                    // 150, the result is 15075 − 300 = 14775. A blank label makes ToSingle throw,
                    // and the payable label is blanked.
                    discounteddMoney = Convert.ToString((Convert.ToSingle(lblAmount.Text)) - ((Convert.ToSingle(val)) * (Convert.ToSingle(lblQuantity.Text))));
                }
            }
            // QIB Discount calculations01MAR2012
            else if (ddlIPOCategory.SelectedItem.Value == "3")
            {

                if (this.lblDiscountQIB.Text.Contains("%"))
                {
                    val = this.lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                }
                else
                {
                    val = this.lblDiscountQIB.Text;
                }
                //incase of QIB category
                if (hdnQIBDiscountFlag.Value == "1")
                {
                    // Same percentage formula as the first category, using the QIB discount label.
                    double res1 = Convert.ToDouble(txtPrice.Text) * (Convert.ToSingle(val) / 100);     //res1 is price confirmation
                    double finalPrice = Convert.ToSingle(txtPrice.Text) - res1;    //after discount price   
                    //total amount after discount
                    discounteddMoney = Convert.ToString(finalPrice * Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text));
                }
                else
                {
                    discounteddMoney = Convert.ToString((Convert.ToSingle(lblAmount.Text)) - ((Convert.ToSingle(val)) * (Convert.ToSingle(lblQuantity.Text))));
                }

            }

            // NIB Discount calculations01MAR2012
            else if (ddlIPOCategory.SelectedItem.Value == "2")
            {

                if (this.lblDiscountNIB.Text.Contains("%"))
                {
                    val = this.lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                }
                else
                {
                    val = lblDiscountNIB.Text;
                }
                //incase of NIB category
                if (hdnNIBDiscountFlag.Value == "1")
                {
                    // Same percentage formula, using the NIB discount label.
                    double res1 = Convert.ToDouble(txtPrice.Text) * (Convert.ToSingle(val) / 100);     //res1 is price confirmation
                    double finalPrice = Convert.ToSingle(txtPrice.Text) - res1;    //after discount price  
                    //total amount after discount
                    discounteddMoney = Convert.ToString(finalPrice * Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text));
                }
                else
                {
                    discounteddMoney = Convert.ToString((Convert.ToSingle(lblAmount.Text)) - ((Convert.ToSingle(val)) * (Convert.ToSingle(lblQuantity.Text))));
                }

            }

            // EMP Discount calculations01MAR2012
            else if (ddlIPOCategory.SelectedItem.Value == "4")
            {

                if (this.lblDiscountEMP.Text.Contains("%"))
                {
                    val = this.lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                }
                else
                {
                    val = lblDiscountEMP.Text;
                }

                //incase of EMP category
                if (hdnEMPDiscountFlag.Value == "1")
                {
                    // Same percentage formula, using the EMP discount label.
                    double res1 = Convert.ToDouble(txtPrice.Text) * (Convert.ToSingle(val) / 100);     //res1 is price confirmation
                    double finalPrice = Convert.ToSingle(txtPrice.Text) - res1;    //after discount price  
                    //total amount after discount
                    discounteddMoney = Convert.ToString(finalPrice * Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text));
                }
                else
                {
                    discounteddMoney = Convert.ToString((Convert.ToSingle(lblAmount.Text)) - ((Convert.ToSingle(val)) * (Convert.ToSingle(lblQuantity.Text))));
                }
            }

            //Non custmers Discount calculations30JUL2014
            else if (ddlIPOCategory.SelectedItem.Value == "99")
            {
                // Category 99 always uses a zero discount, so either branch below gives a payable
                // amount equal to the full amount.
                val = "0.00";

                //incase of non customers category
                if (hdnNonCustDiscountFlag.Value == "1")
                {
                    double res1 = Convert.ToDouble(txtPrice.Text) * (Convert.ToSingle(val) / 100);     //res1 is price confirmation
                    double finalPrice = Convert.ToSingle(txtPrice.Text) - res1;                         //after discount price

                    //total amount after discount
                    discounteddMoney = Convert.ToString(finalPrice * Convert.ToInt64(txtQuantity.Text) * Convert.ToInt32(lblMktLot.Text));
                }
                else
                {
                    discounteddMoney = Convert.ToString((Convert.ToSingle(lblAmount.Text)) - ((Convert.ToSingle(val)) * (Convert.ToSingle(lblQuantity.Text))));
                }
            }

            // An empty discounteddMoney, left by an unmatched category, throws here and the catch
            // blanks the payable label.
            double PayableAmt = Convert.ToDouble(discounteddMoney);
            lblPayableAmt.Text = PayableAmt.ToString("0.00");

        }
        catch (Exception)
        {
            lblPayableAmt.Text = string.Empty;
        }

        // Runs after all three labels are updated, whether or not any step failed.
        CalculateMarginAmount();
    }
    /// <summary>
    /// Finds the largest of the three row amounts, with empty boxes counting as 0, and writes it
    /// with two decimals to both the hidden max-bid field and the label. For example, amounts
    /// 15075, empty and 20000 give "20000.00". A non-numeric amount throws, which leaves the hidden
    /// field at "0.00" and the label blank.
    /// </summary>
    private void CalculateBestBidAmount()
    {
        try
        {
            double BestBidAmount = 0.0;
            double Bid1Amt = 0.0;
            double Bid2Amt = 0.0;
            double Bid3Amt = 0.0;
            if (txtAmt1.Text != string.Empty)
            {
                Bid1Amt = Convert.ToDouble(txtAmt1.Text);
            }
            if (txtAmt2.Text != string.Empty)
            {
                Bid2Amt = Convert.ToDouble(txtAmt2.Text);
            }
            if (txtAmt3.Text != string.Empty)
            {
                Bid3Amt = Convert.ToDouble(txtAmt3.Text);
            }
            // Nested comparisons pick the maximum. On ties a later row is chosen, but the chosen
            // value is the same either way.
            if (Bid1Amt > Bid2Amt)
            {
                if (Bid1Amt > Bid3Amt)
                {
                    BestBidAmount = Bid1Amt;
                }
                else
                {
                    BestBidAmount = Bid3Amt;
                }
            }
            else if (Bid2Amt > Bid3Amt)
            {
                BestBidAmount = Bid2Amt;
            }
            else
            {
                BestBidAmount = Bid3Amt;
            }
            hdnMaxBidValue.Value = BestBidAmount.ToString("0.00");
            lblBestBidAmt.Text = BestBidAmount.ToString("0.00");
        }
        catch (Exception)
        {
            hdnMaxBidValue.Value = "0.00";
            lblBestBidAmt.Text = "";

        }
    }
    /// <summary>
    /// Returns the largest lot count among the three quantity boxes, with empty boxes counting as
    /// 0, using the same comparison order as CalculateBestBidAmount. MaxBidQty is only assigned
    /// after all three parse, so any non-numeric box makes the method return 0.
    /// </summary>
    private Int64 CalculateBestBidQuantity()
    {
        Int64 MaxBidQty = 0;
        try
        {
            Int64 Bid1Qty = 0;
            Int64 Bid2Qty = 0;
            Int64 Bid3Qty = 0;
            if (txtQty1.Text != string.Empty)
            {
                Bid1Qty = Convert.ToInt64(txtQty1.Text);
            }
            if (txtQty2.Text != string.Empty)
            {
                Bid2Qty = Convert.ToInt64(txtQty2.Text);
            }
            if (txtQty3.Text != string.Empty)
            {
                Bid3Qty = Convert.ToInt64(txtQty3.Text);
            }
            if (Bid1Qty > Bid2Qty)
            {
                if (Bid1Qty > Bid3Qty)
                {
                    MaxBidQty = Bid1Qty;
                }
                else
                {
                    MaxBidQty = Bid3Qty;
                }
            }
            else if (Bid2Qty > Bid3Qty)
            {
                MaxBidQty = Bid2Qty;
            }
            else
            {
                MaxBidQty = Bid3Qty;
            }

        }
        catch (Exception)
        {
        }
        return MaxBidQty;
    }
    #endregion
}
