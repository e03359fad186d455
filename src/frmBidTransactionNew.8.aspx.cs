/*
 * Handles the IPO bid-entry page. It copies a client's details onto the form, shows the price
 * band, dates and allowed bid types for the chosen category, and checks revised quantities and
 * prices against the category's modification flags. It also exports duplicate-PAN rows as a CSV
 * download, hides the extra bid rows and options, and fills the exchange list with the client's
 * UCC. State passes between methods through hidden fields: BindCategryDetails writes
 * hdnModifyFlag, hdnQtyModifyFlag and hdnPriceModifyFlag, and VerifyQtyPrice reads them on a later
 * postback. SetACLRestrictions sets isAllowedPostApplication and must run before
 * BindCategryDetails reads it, and ddlExchange_OnSelectedIndexChanged sets isExchangeChanged
 * before calling BindUCC.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;

using FT;
using FT.GenericBL;
using FT.IPOBL;
using System.Data;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{
    #region Events

    /// <summary>
    /// Copies a loaded client onto the form. bValid rebinds and fixes the client type, and
    /// bBeneficiaryId chooses between filling the beneficiary list from user.BeneficiaryDetails
    /// (false) and reselecting strClientBeneficiaryId in the list already bound (true).
    /// </summary>
    private void SetManualClientDetails(UserDetails user, bool bValid, bool bBeneficiaryId, string strClientBeneficiaryId)
    {
        // Builds the display name from whichever parts are present: "Asha" and "Rao" give "Asha
        // Rao", while a null first name with "Rao" gives " Rao" with a leading space.
        string strName = string.Empty;
        if (user.FirstName != null)
        {
            strName = strName + user.FirstName;
        }
        if (user.LastName != null)
        {
            strName = strName + " " + user.LastName;
        }
        txtClientName.Text = strName;
        txtBroker.Text = user.BrokerCode;
        txtPanNo.Text = user.PAN;
        if (user.CustodianCode != string.Empty)
        {
            ddlIPOCustodianCode.SelectedValue = user.CustodianCode;
        }
        txtAddress.Text = user.Address1;
        txtSubBroker.Text = user.SubBrokerCode;
        // Assigning a SelectedValue that the group list does not hold raises an exception, so the
        // catch falls back to the logged-in user's group.
        try
        {
            ClientIdSearchUC.GroupIdControl.SelectedValue = user.GroupId;
        }

        catch (Exception)
        {
            ClientIdSearchUC.GroupIdControl.SelectedValue = FT.SessionManager.GetLoggedinUser.GroupId;
        }
        if (bValid)
        {
            // The client-type list is rebound for the current IPO first, so that the user's client
            // type can then be selected from it.
            BindClientType(hdnIPOCode.Value);
            ddlClientType.SelectedValue = user.ClientType;
            hidClientType.Value = user.ClientType;
            // Non-admin users cannot change the category or the client type once the category
            // value is 3.
            if (Convert.ToInt32(ddlIPOCategory.SelectedValue) == 3 && !GenericConfigManager.IsAdminUser)
            {
                ddlIPOCategory.Enabled = false;
                ddlClientType.Enabled = false;
            }
        }
        // The free-text beneficiary box gives way to the list or the read-only copy, depending on
        // the search mode held in hdSearch ("P" or "B").
        if (user.BeneficiaryDetails != null)
        {
            txtBeneficiaryId.Visible = false;
            if (hdSearch.Value == "P")
            {
                ddlBeneficiaryId.Visible = true;
            }
            else if (hdSearch.Value == "B")
            {
                tdDPBenefLabel1.Visible = true;
                ddlBeneficiaryId.Visible = false;
                tdlblBeneficiaryId.Visible = true;
                txtBeneficiaryId_R.Visible = true;
                txtBeneficiaryId_R.Enabled = false;
            }
            tdlblBeneficiaryId.Visible = true;
            DPSearchUC.Visible = false;
            txtDPId.Visible = true;
            txtDPId.Enabled = true;
            if (!bBeneficiaryId)
            {
                // The text and the value of each list item are both the beneficiary id, so the
                // selected value can be sliced directly below.
                ddlBeneficiaryId.DataSource = user.BeneficiaryDetails;
                ddlBeneficiaryId.DataTextField = "sClientBeneficiaryId";
                ddlBeneficiaryId.DataValueField = "sClientBeneficiaryId";
                ddlBeneficiaryId.DataBind();
                // Right after DataBind the first bound id is selected, so the read-only box
                // mirrors that default.
                txtBeneficiaryId_R.Text = ddlBeneficiaryId.SelectedValue;
                // "Other" is added after the bind so that it sits last and is not replaced by the
                // bound rows.
                ddlBeneficiaryId.Items.Add(new ListItem("Other", "-100"));
                // For a real id (not -1 or -100), the DP id is taken as the first eight characters
                // of the beneficiary id: "1234567890123456" selects DP "12345678". This assumes
                // ids have at least eight characters and that the DP list holds the prefix.
                if (ddlBeneficiaryId.SelectedItem.Value != "-1" && ddlBeneficiaryId.SelectedItem.Value != "-100")
                {
                    BindDPId(user.BeneficiaryDetails);
                    ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
                    DPSearchUC.DP = ddlDPId.SelectedItem.Text;
                    txtDPId.Enabled = false;
                }
            }
            else
            {
                // This reselects the given id in the existing list without rebinding it. The DP id
                // is derived the same way, but the DP search control is left untouched.
                ddlBeneficiaryId.SelectedValue = strClientBeneficiaryId;
                if (ddlBeneficiaryId.SelectedItem.Value != "-1" && ddlBeneficiaryId.SelectedItem.Value != "-100")
                {
                    ddlDPId.SelectedValue = ddlBeneficiaryId.SelectedItem.Value.Substring(0, 8);
                    txtDPId.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows the price band, the bid window and the allowed bid types for one category code, and
    /// stores that category's modification flags in hidden fields for VerifyQtyPrice. In
    /// multiple-application mode it then clears the prices and enables or disables btnBid by
    /// checking the start and end dates.
    /// </summary>
    private void BindCategryDetails(string strAppCategry, IPO objIPO)
    {
        lblErrorMsg.Text = string.Empty;
        string strEndDate = string.Empty;
        // rblBidType must hold at least three items. Items 0, 1 and 2 follow the Manual, CutOff
        // and Partial flags of each category.
        rblBidType.Items[0].Selected = false;
        rblBidType.Items[1].Selected = false;
        rblBidType.Items[2].Selected = false;
        // The chosen category is kept so that later postbacks can compare it with hdChangedCatgry.
        hdSelectedCatgry.Value = strAppCategry;
        if (strAppCategry == ((int)SEGMENTS.RETAIL).ToString())
        {
            lblFloorPrice.Text = objIPO.IPODetails.RetFloorPrice.ToString("0.00");
            lblCapPrice.Text = objIPO.IPODetails.RetCapPrice.ToString("0.00");
            lblStartDate.Text = objIPO.IPODetails.RetStartDate.ToString();
            lblEndDate.Text = objIPO.IPODetails.RetEndDate.ToString();
            rblBidType.Items[0].Enabled = objIPO.IPODetails.RETManual;
            rblBidType.Items[1].Enabled = objIPO.IPODetails.RETCutOff;
            rblBidType.Items[2].Enabled = objIPO.IPODetails.RETPartial;
            // Selects the first allowed type in the order Manual, CutOff, Partial. With Manual
            // false and CutOff true, item 1 is selected; with all three false, nothing is
            // selected. The same pattern repeats for each category below.
            rblBidType.Items[0].Selected = objIPO.IPODetails.RETManual;
            if (!rblBidType.Items[0].Selected)
            {
                rblBidType.Items[1].Selected = objIPO.IPODetails.RETCutOff;
            }
            if (!rblBidType.Items[0].Selected && !rblBidType.Items[1].Selected)
            {
                rblBidType.Items[2].Selected = objIPO.IPODetails.RETPartial;
            }
            lblPartial.Text = objIPO.IPODetails.RetPartialPrice.ToString("0.00");
            hdnModifyFlag.Value = objIPO.IPODetails.RetModifyFlag.ToString();
            hdnQtyModifyFlag.Value = objIPO.IPODetails.RetModifyQtyFlag.ToString();
            hdnPriceModifyFlag.Value = objIPO.IPODetails.RetModifyPriceFlag.ToString();

        }
        else if (strAppCategry == ((int)SEGMENTS.NONINSTIBUTION_HNI).ToString())
        {
            lblFloorPrice.Text = objIPO.IPODetails.NIBFloorPrice.ToString("0.00");
            lblCapPrice.Text = objIPO.IPODetails.NIBCapPrice.ToString("0.00");
            lblStartDate.Text = objIPO.IPODetails.NIBStartDate.ToString();
            lblEndDate.Text = objIPO.IPODetails.NIBEndDate.ToString();
            rblBidType.Items[0].Enabled = objIPO.IPODetails.NIBManual;
            rblBidType.Items[1].Enabled = objIPO.IPODetails.NIBCutOff;
            rblBidType.Items[2].Enabled = objIPO.IPODetails.NIBPartial;
            rblBidType.Items[0].Selected = objIPO.IPODetails.NIBManual;
            if (!rblBidType.Items[0].Selected)
            {
                rblBidType.Items[1].Selected = objIPO.IPODetails.NIBCutOff;
            }
            if (!rblBidType.Items[0].Selected && !rblBidType.Items[1].Selected)
            {
                rblBidType.Items[2].Selected = objIPO.IPODetails.NIBPartial;
            }
            lblPartial.Text = objIPO.IPODetails.NIBPartialPrice.ToString("0.00");
            hdnModifyFlag.Value = objIPO.IPODetails.NIBModifyFlag.ToString();
            hdnQtyModifyFlag.Value = objIPO.IPODetails.NIBModifyQtyFlag.ToString();
            hdnPriceModifyFlag.Value = objIPO.IPODetails.NIBModifyPriceFlag.ToString();
        }
        else if (strAppCategry == ((int)SEGMENTS.QUALIFIEDINSTIBUTION).ToString())
        {
            lblFloorPrice.Text = objIPO.IPODetails.QIBFloorPrice.ToString("0.00");
            lblCapPrice.Text = objIPO.IPODetails.QIBCapPrice.ToString("0.00");
            lblStartDate.Text = objIPO.IPODetails.QIBStartDate.ToString();
            lblEndDate.Text = objIPO.IPODetails.QIBEndDate.ToString();
            rblBidType.Items[0].Enabled = objIPO.IPODetails.QIBManual;
            rblBidType.Items[1].Enabled = objIPO.IPODetails.QIBCutOff;
            rblBidType.Items[2].Enabled = objIPO.IPODetails.QIBPartial;
            rblBidType.Items[0].Selected = objIPO.IPODetails.QIBManual;
            if (!rblBidType.Items[0].Selected)
            {
                rblBidType.Items[1].Selected = objIPO.IPODetails.QIBCutOff;
            }
            if (!rblBidType.Items[0].Selected && !rblBidType.Items[1].Selected)
            {
                rblBidType.Items[2].Selected = objIPO.IPODetails.QIBPartial;
            }
            lblPartial.Text = objIPO.IPODetails.QIBPartialPrice.ToString("0.00");
            hdnModifyFlag.Value = objIPO.IPODetails.QIBModifyFlag.ToString();
            hdnQtyModifyFlag.Value = objIPO.IPODetails.QIBModifyQtyFlag.ToString();
            hdnPriceModifyFlag.Value = objIPO.IPODetails.QIBModifyPriceFlag.ToString();
        }
        else if (strAppCategry == ((int)SEGMENTS.EMPLOYEES).ToString())
        {
            lblFloorPrice.Text = objIPO.IPODetails.EmpFloorPrice.ToString("0.00");
            lblCapPrice.Text = objIPO.IPODetails.EmpCapPrice.ToString("0.00");
            lblStartDate.Text = objIPO.IPODetails.EMPStartDate.ToString();
            lblEndDate.Text = objIPO.IPODetails.EMPEndDate.ToString();
            rblBidType.Items[0].Enabled = objIPO.IPODetails.EMPManual;
            rblBidType.Items[1].Enabled = objIPO.IPODetails.EMPCutOff;
            rblBidType.Items[2].Enabled = objIPO.IPODetails.EMPPartial;
            rblBidType.Items[0].Selected = objIPO.IPODetails.EMPManual;
            if (!rblBidType.Items[0].Selected)
            {
                rblBidType.Items[1].Selected = objIPO.IPODetails.EMPCutOff;
            }
            if (!rblBidType.Items[0].Selected && !rblBidType.Items[1].Selected)
            {
                rblBidType.Items[2].Selected = objIPO.IPODetails.EMPPartial;
            }
            lblPartial.Text = objIPO.IPODetails.EMPPartialPrice.ToString("0.00");
            hdnModifyFlag.Value = objIPO.IPODetails.EMPModifyFlag.ToString();
            hdnQtyModifyFlag.Value = objIPO.IPODetails.EMPModifyQtyFlag.ToString();
            hdnPriceModifyFlag.Value = objIPO.IPODetails.EMPModifyPriceFlag.ToString();
        }
        else if (strAppCategry == "99")
        {
            // With offer type "3" and the disclosure flag at 1, the price is replaced by
            // "Non-Disclosed" and the currency label is hidden. Neither label is shown again in
            // this method.
            if (hdOfferType.Value == "3" && objIPO.IPODetails.NonCustDisclosedFloorFlag == 1)
            {
                lblFloorRs.Visible = false;
                lblFloorPrice.Text = "Non-Disclosed";
            }
            else
                lblFloorPrice.Text = objIPO.IPODetails.NonCustFloorPrice.ToString("0.00");
            if (hdOfferType.Value == "3" && objIPO.IPODetails.NonCustDisclosedCapFlag == 1)
            {
                lblCapRs.Visible = false;
                lblCapPrice.Text = "Non-Disclosed";
            }
            else
                lblCapPrice.Text = objIPO.IPODetails.NonCustCapPrice.ToString("0.00");
            lblStartDate.Text = objIPO.IPODetails.NonCustStartDate.ToString();
            lblEndDate.Text = objIPO.IPODetails.NonCustEndDate.ToString();
            rblBidType.Items[0].Enabled = objIPO.IPODetails.NonCustManual;
            rblBidType.Items[1].Enabled = objIPO.IPODetails.NonCustCutOff;
            rblBidType.Items[2].Enabled = objIPO.IPODetails.NonCustPartial;
            rblBidType.Items[0].Selected = objIPO.IPODetails.NonCustManual;
            FTWebLiteral22.Visible = false;
            lblPartial.Text = string.Empty;
            hdnModifyFlag.Value = objIPO.IPODetails.NonCustModifyFlag.ToString();
            hdnQtyModifyFlag.Value = objIPO.IPODetails.NonCustModifyQtyFlag.ToString();
            hdnPriceModifyFlag.Value = objIPO.IPODetails.NonCustModifyPriceFlag.ToString();
        }

        // The date checks and the price reset run only in multiple-application mode. For an
        // unknown category code, the labels keep their earlier values.
        if ((hdnBidMode.Value == ((int)ENUM_BID_MODE.Multiple_Applications).ToString()))
        {
            // && binds tighter than ||, so this reads as (Manual selected and no Confirm
            // parameter) or (Confirm present and the category changed). For example, a Confirm
            // postback with the same category keeps the entered prices.
            if (rblBidType.Items[0].Selected && Request.QueryString["Confirm"] == null || (Request.QueryString["Confirm"] != null && hdSelectedCatgry.Value != hdChangedCatgry.Value))
            {
                txtPrice1.Enabled = true;
                txtPrice1.Text = string.Empty;
                txtPrice2.Enabled = true;
                txtPrice2.Text = string.Empty;
                txtPrice3.Enabled = true;
                txtPrice3.Text = string.Empty;
            }

            // The same Confirm test without the Manual condition. On a Confirm postback whose
            // category is unchanged, the prices and the button state are left as they are.
            if (Request.QueryString["Confirm"] == null || (Request.QueryString["Confirm"] != null && hdSelectedCatgry.Value != hdChangedCatgry.Value))
            {
                BindPriceOnBidTypeChange();
                // The dates are parsed back from label text written by DateTime.ToString, so this
                // relies on the same culture for both steps.
                DateTime startdate = Convert.ToDateTime(lblStartDate.Text);
                DateTime enddate = Convert.ToDateTime(lblEndDate.Text);
                // If the bid window has not opened yet, the client id is locked, bidding is
                // disabled and the later checks are skipped.
                if (startdate > System.DateTime.Now)
                {
                    BasePage.ShowCustomizedErrorMessage("Bid can be submitted only on or after the Start date", Page, GetType());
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
                    // btnBid stays off here and is turned on only by the end-date checks below.
                    btnBid.Enabled = false;
                    if (chkWalkinClient.Checked)
                    {
                        txtClientName.Enabled = true;
                    }
                }

                // Admins compare the end date with today's midnight, so they can bid for the whole
                // end day. Others compare with the current time. With the end at 15:00 today and
                // the time now 16:00, an admin still gets the button and a non-admin sees
                // "expired".
                if (GenericConfigManager.IsAdminUser)
                {
                    strEndDate = enddate.ToString("dd-MM-yyyy");
                    // If the backend reports the offer as expired and the end date is today or
                    // later, the post-offer ACL alone decides the button, and the method returns
                    // before the plain date check.
                    bool isPostOfferEntry = IsIPOExpiredForPostModification(strEndDate, enddate.ToString("HH:mm"));
                    if (isPostOfferEntry)
                    {
                        if (enddate >= System.DateTime.Now.Date)
                        {
                            if (!isAllowedPostApplication)
                            {
                                BasePage.ShowCustomizedErrorMessage("Offer has expired for the selected Category", Page, GetType());
                                btnBid.Enabled = false;
                                return;
                            }
                            if (isAllowedPostApplication)
                                btnBid.Enabled = true;
                            return;
                        }
                    }
                    if (enddate < System.DateTime.Now.Date)
                    {
                        BasePage.ShowCustomizedErrorMessage("Offer has expired for the selected Category", Page, GetType());
                        btnBid.Enabled = false;
                        return;
                    }
                    else
                    {
                        btnBid.Enabled = true;
                    }
                }
                else
                {
                    if (enddate < System.DateTime.Now)
                    {
                        BasePage.ShowCustomizedErrorMessage("Offer has expired for the selected Category", Page, GetType());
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
    /// <summary>
    /// Checks revised quantities and prices against the previous ones. It returns false after
    /// showing a message at the first value that breaks the allowed direction, and returns true
    /// otherwise.
    /// </summary>
    private bool VerifyQtyPrice()
    {
        #region Verify Modification
        // Previous values are colon-separated, and each loop runs from 1 to Length-1. "100:200:"
        // splits into three parts, so txtQty1 is compared with 100 and txtQty2 with 200.
        string[] strArrQtyArray = hdnPrevQty.Value.Split(':');
        string[] strArrPriceArray = hdnPrevPrice.Value.Split(':');
        // When both flags are None, any entered value that differs is rejected. Empty boxes are
        // skipped, and the text must parse as a whole number for Convert.ToInt32.
        if (hdnQtyModifyFlag.Value == ((int)ModificationStatus.None).ToString() && hdnPriceModifyFlag.Value == ((int)ModificationStatus.None).ToString())
        {
            //No need to check if a user has entered bidquantity or bid price
            for (int i = 1; i < strArrQtyArray.Length; i++)
            {
                String strBid = "txtQty" + i;
                String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                if (strBidValue != string.Empty)
                {
                    if (Convert.ToInt32(strArrQtyArray[i - 1]) - Convert.ToInt32(strBidValue) != 0)
                    {
                        BasePage.ShowCustomizedErrorMessage("Bid Quantity Revision not allowed", Page, GetType());
                        return false;
                    }
                }
            }
            for (int j = 1; j < strArrPriceArray.Length; j++)
            {
                String strPrice = "txtPrice" + j;
                String strPriceValue = ((TextBox)tblTrans.FindControl(strPrice)).Text;
                if (strPriceValue != string.Empty)
                {
                    if (Convert.ToInt32(strArrPriceArray[j - 1]) - Convert.ToInt32(strPriceValue) != 0)
                    {
                        BasePage.ShowCustomizedErrorMessage("Bid Price Revision not allowed", Page, GetType());
                        return false;
                    }
                }
            }
        }
        else if (hdnModifyFlag.Value == "0")
        {
            // A bid type must be selected, because SelectedItem is read directly.
            int iBidType = Convert.ToInt32(rblBidType.SelectedItem.Value);
            if (iBidType == ((int)BID_TYPE.BIDTYPE_NORMAL))
            {
                //Lower Quantity is not allowed
                if (hdnQtyModifyFlag.Value == ((int)ModificationStatus.Price_Only).ToString())
                {
                    // The previous value minus the new value is positive when the new value is
                    // smaller: 100 to 80 gives 20, which is rejected. The price loop below applies
                    // the same test.
                    for (int i = 1; i < strArrQtyArray.Length; i++)
                    {
                        String strBid = "txtQty" + i;
                        String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                        if (strBidValue != string.Empty)
                        {
                            if (Convert.ToInt32(strArrQtyArray[i - 1]) - Convert.ToInt32(strBidValue) > 0)
                            {
                                BasePage.ShowCustomizedErrorMessage("Lower Bid Quantity Revision is not allowed", Page, GetType());
                                return false;
                            }
                        }
                    }
                }
                if (hdnPriceModifyFlag.Value == ((int)ModificationStatus.Price_Only).ToString())
                {
                    for (int i = 1; i < strArrPriceArray.Length; i++)
                    {
                        String strBid = "txtPrice" + i;
                        String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                        if (strBidValue != string.Empty)
                        {
                            if (Convert.ToInt32(strArrPriceArray[i - 1]) - Convert.ToInt32(strBidValue) > 0)
                            {
                                BasePage.ShowCustomizedErrorMessage("Lower Bid Price Revision is not allowed", Page, GetType());
                                return false;
                            }
                        }
                    }
                }
                //Upper Quantity is not allowed
                if (hdnQtyModifyFlag.Value == ((int)ModificationStatus.Qty_Only).ToString())
                {
                    // A negative difference means the new value is larger: 100 to 120 gives -20,
                    // which is rejected.
                    for (int i = 1; i < strArrQtyArray.Length; i++)
                    {
                        String strBid = "txtQty" + i;
                        String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                        if (strBidValue != string.Empty)
                        {
                            if (Convert.ToInt32(strArrQtyArray[i - 1]) - Convert.ToInt32(strBidValue) < 0)
                            {
                                BasePage.ShowCustomizedErrorMessage("Upper Bid Quantity Revision is not allowed", Page, GetType());
                                return false;
                            }
                        }
                    }
                }
                if (hdnPriceModifyFlag.Value == ((int)ModificationStatus.Qty_Only).ToString())
                {
                    for (int i = 1; i < strArrPriceArray.Length; i++)
                    {
                        String strBid = "txtPrice" + i;
                        String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                        if (strBidValue != string.Empty)
                        {
                            if (Convert.ToInt32(strArrPriceArray[i - 1]) - Convert.ToInt32(strBidValue) < 0)
                            {
                                BasePage.ShowCustomizedErrorMessage("Upper Bid Price Revision is not allowed", Page, GetType());
                                return false;
                            }
                        }
                    }
                }
                //Modification is not allowed for either quantity or price.
                if (hdnQtyModifyFlag.Value == ((int)ModificationStatus.None).ToString())
                {
                    // A None flag on one field means that field must be unchanged, even when the
                    // other field may move.
                    for (int i = 1; i < strArrQtyArray.Length; i++)
                    {
                        String strBid = "txtQty" + i;
                        String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                        if (strBidValue != string.Empty)
                        {
                            if (Convert.ToInt32(strArrQtyArray[i - 1]) - Convert.ToInt32(strBidValue) != 0)
                            {
                                BasePage.ShowCustomizedErrorMessage("Bid Quantity Revision is not allowed", Page, GetType());
                                return false;
                            }
                        }
                    }
                }
                if (hdnPriceModifyFlag.Value == ((int)ModificationStatus.None).ToString())
                {
                    for (int i = 1; i < strArrPriceArray.Length; i++)
                    {
                        String strBid = "txtPrice" + i;
                        String strBidValue = ((TextBox)tblTrans.FindControl(strBid)).Text;
                        if (strBidValue != string.Empty)
                        {
                            if (Convert.ToInt32(strArrPriceArray[i - 1]) - Convert.ToInt32(strBidValue) != 0)
                            {
                                BasePage.ShowCustomizedErrorMessage("Bid Price Revision is not allowed", Page, GetType());
                                return false;
                            }
                        }
                    }
                }
            }
            else if (iBidType == ((int)BID_TYPE.BIDTYPE_CAPPED) || iBidType == ((int)BID_TYPE.BIDTYPE_STOPLOSS))
            {
                //For cutoff and partial only the quantity is checked
                if (hdnQtyModifyFlag.Value == ((int)ModificationStatus.Price_Only).ToString())
                {
                    if ((Convert.ToInt32(strArrQtyArray[0]) - Convert.ToInt32(txtQty1.Text)) > 0)
                    {
                        BasePage.ShowCustomizedErrorMessage("Lower Bid Quantity Revision is not allowed", Page, GetType());
                        return false;
                    }
                }
                if (hdnQtyModifyFlag.Value == ((int)ModificationStatus.Qty_Only).ToString())
                {
                    if ((Convert.ToInt32(strArrQtyArray[0]) - Convert.ToInt32(txtQty1.Text)) < 0)
                    {
                        BasePage.ShowCustomizedErrorMessage("Upper Bid Quantity Revision is not allowed", Page, GetType());
                        return false;
                    }
                }
            }
        }
        #endregion
        return true;
    }
    
    /// <summary>
    /// Offer-for-sale offers always disable the walk-in checkbox, whatever the ACL says. The
    /// post-offer permission stored here is read later by BindCategryDetails.
    /// </summary>
    private void SetACLRestrictions()
    {
        bool bAllowWalkInClient = FT.ACLManager.IsACLAllowed((int)ACTIVITIES.IPOWalkInClient_Tab);
        if (hdOfferType.Value == ((int)ENUM_OFFER_TYPE.Offer_For_Sale).ToString())
        {
            chkWalkinClient.Enabled = false;
        }
        else
        {
            chkWalkinClient.Enabled = bAllowWalkInClient;
        }
        
       isAllowedPostApplication = FT.ACLManager.IsACLAllowed((int)ACTIVITIES.IPO_Allow_Post_Offer_Booking);
    }

    
    #endregion

    /// <summary>
    /// Converts the dd-MM-yyyy end date with ConvertToNormalDate, reformats it as yyyy-MM-dd,
    /// appends the HH:mm time and asks IPO.IsIPOExpired. It returns the response status, and
    /// returns false on a null response or on any exception, which is logged.
    /// </summary>
    public bool IsIPOExpiredForPostModification(string strEndDate, string strEndTime)
    {
        bool isIpoExpiredForModification = false;
        try
        {
            FT.GenericBL.GenericResponse objResponse = new FT.GenericBL.GenericResponse();
            string strCombinedDateTime = string.Empty;
            strEndDate = FT.IPOBL.IPOCommonMethods.ConvertToNormalDate(strEndDate);
            strCombinedDateTime = Convert.ToDateTime(strEndDate).ToString("yyyy-MM-dd") + " " + strEndTime;
            objResponse = IPO.IsIPOExpired(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,strCombinedDateTime);
            if (objResponse != null)
            {
                isIpoExpiredForModification = objResponse.ResponseStatus;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmIPOMaster.aspx", "IsIPOExist", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return isIpoExpiredForModification;
    }

    /// <summary>
    /// Passing false keeps the current request running instead of ending it at the redirect.
    /// Revision and OfferType carry over to the summary page.
    /// </summary>
    protected void btnDupPANOk_Click(object sender, EventArgs e)
    {
        Response.Redirect("frmBidTransactionSummary.aspx?Revision=" + hdRevision.Value + "&OfferType=" + hdOfferType.Value, false);
    }

    /// <summary>
    /// The PAN is upper-cased and the application number trimmed before the lookup. A download
    /// starts only when the call succeeds and returns at least one row; otherwise nothing is shown.
    /// </summary>
    protected void btnDupPANDetails_Click(object sender, EventArgs e)
    {
        IPOTransaction objTransaction = new IPOTransaction();
        FT.GenericBL.GenericResponse objResponse = new FT.GenericBL.GenericResponse();
        objResponse = objTransaction.GetDuplicatePANDetails(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, lblIPOCode.Text, txtPanNo.Text.ToUpper(), txtApplicationNo.Text.Trim());

        if (objResponse.ResponseStatus && objResponse.ResponseDataset.Tables[0].Rows.Count > 0)
        {
            DownloadCSVFile(objResponse.ResponseDataset.Tables[0]);
        }
    }

    /// <summary>
    /// Writes the rows to a CSV file under a folder mapped relative to this page, creating the
    /// folder if needed, and then streams that file back as an attachment.
    /// </summary>
    private void DownloadCSVFile(DataTable dtCSVData)
    {
        string strFolderName = string.Empty;
        strFolderName = @"..\Files\IPO\DuplicatePAN\Transaction";
        strFolderName = Server.MapPath(strFolderName);
        if (!Directory.Exists(strFolderName))
        {
            Directory.CreateDirectory(strFolderName);
        }
        string strFileName = string.Empty;
        // The name uses the day, month, hour and minute with two digits each: day 5, month 3 at
        // 9:07 gives "DuplicatePAN_0503_0907.csv".
        strFileName = "DuplicatePAN_" + DateTime.Now.Day.ToString("00") + DateTime.Now.Month.ToString("00") + "_" + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + ".csv";
        var strPhysicalPath = strFolderName + @"\" + strFileName;
        GenericResponse objResponse = new GenericResponse();
        IPOTransaction objTransaction = new IPOTransaction();
        objResponse = objTransaction.ExportDuplicatePANCSVFile(dtCSVData, strPhysicalPath);
        // The file is sent only if the export reports success. Response.End stops the page from
        // rendering after the file text.
        if (objResponse.ResponseStatus)
        {
            Response.AddHeader("content-disposition", "attachment; filename=" + strFileName);
            Response.ContentType = "application/excel";
            StreamReader sr = new StreamReader(strPhysicalPath);
            Response.Write(sr.ReadToEnd());
            sr.Close();
            Response.Flush();
            Response.End();
        }
    }

    /// <summary>
    /// Reduces the form to one bid row. It clears and locks the second and third quantity and price
    /// boxes, locks the broker and beneficiary fields, and shows the exchange and UCC controls.
    /// </summary>
    private void EnableDisableControls()
    {
        // Payment option 1 is both disabled and hidden by CSS further down.
        rblPaymentMode.Items[1].Enabled = false;
        txtQty2.Text = string.Empty;
        txtQty3.Text = string.Empty;
        txtPrice2.Text = string.Empty;
        txtPrice3.Text = string.Empty;
        txtQty2.Enabled = false;
        txtQty3.Enabled = false;
        txtPrice2.Enabled = false;
        txtPrice3.Enabled = false;
        txtSubBroker.Enabled = false;
        txtSubBroker.Text = string.Empty;
        txtBroker.Enabled = false;
        txtBeneficiaryId.Enabled = false;
        txtDPId.Enabled = false;
        ddlBeneficiaryId.Enabled = false;
        ddlDPId.Enabled = false;
        ddlBeneficiaryId.Enabled = false;
        txtBeneficiaryId_R.Enabled = false;
        txtSearchBeneficiaryId.Enabled = false;
        
        txtAddress.Text = string.Empty;
        ddlExchange.Visible = true;
        FTWebLabel19.Visible = true;
        lblUCC.Visible = true;
        lblExchange.Visible = true;
        // display:none still renders these controls but hides them, unlike Visible=false, which
        // leaves them out of the page.
        trBid2.Style.Add("display", "none");
        trBid3.Style.Add("display", "none");
        tdBid1.Style.Add("display", "none");
        tdBid.Style.Add("display", "none");
        FTWebLabel9.Style.Add("display", "none");
        lblBestBidAmt.Style.Add("display", "none");
        chkExternalApp.Style.Add("display", "none");
        txtApplicationNo.Style.Add("display", "none");
        //switch off external_Application_Number textbox in backoffice
        FTWebLiteral1.Visible = false;
        //switch off UPI in backoffice
        rblPaymentMode.Items[1].Attributes.CssStyle.Add("display", "none");
        chkWalkinClient.Style.Add("display", "none");
        //switch off V2 in backoffice
        tblBidTypes.Style.Add("display", "none");
    }

    /// <summary>
    /// The flag is set before BindUCC so that it only refreshes the UCC label for the chosen
    /// exchange instead of rebuilding the list. Only offer-for-sale offers rebind, but the
    /// client-type check runs for every offer type.
    /// </summary>
    protected void ddlExchange_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        isExchangeChanged = true;
        if (hdOfferType.Value == ((int)ENUM_OFFER_TYPE.Offer_For_Sale).ToString())
        {
            BindUCC();

        }
        if(!ValidateClientType(ddlClientType.SelectedItem.Text))
        {
            btnBid.Enabled = false;
            BasePage.ShowCustomizedErrorMessage("Selected Client Type is not Mapped with this Exchange, so Bid Entry is not allowed", this.Page, this.GetType());
        }
    }

    /// <summary>
    /// Loads the client's UCC row: from the search control for admins, and from the logged-in user
    /// otherwise. On the first bind it rebuilds the exchange list; after an exchange change it only
    /// updates lblUCC. Exceptions are logged and leave the controls as they were.
    /// </summary>
    private void BindUCC()
    {
        try
        {
            string strClientId = string.Empty;
            string strGroupId = string.Empty;
            if (FT.GenericBL.GenericConfigManager.IsAdminUser)
            {
                strClientId = ClientIdSearchUC.ClientId;
                strGroupId = ClientIdSearchUC.GroupId;
            }
            else
            {
                strClientId = FT.SessionManager.GetLoggedinUser.UserId;
                strGroupId = FT.SessionManager.GetLoggedinUser.GroupId;
            }
            GenericResponse objResponse = new GenericResponse();
            UserDetails objUser = new UserDetails(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            objUser.ClientId = strClientId;
            objUser.GroupId = strGroupId;
            // The text and values of these items are what the exchange-change path later matches
            // by text ("NSE" or "BSE").
            ListItem itemNsE = new ListItem("NSE", "1");
            ListItem itemBSE = new ListItem("BSE", "3");
            objResponse = objUser.GetClientUCCDetails(strClientId, strGroupId, FT.SessionManager.GetLoggedinUser.UserInfo.WEBADMINConString);
            if (objResponse != null && objResponse.ResponseDataset != null)
            {
                if (objResponse.ResponseStatus)
                {
                    if (objResponse.ResponseDataset.Tables[0].Rows.Count > 0)
                    {
                        // Only exchanges with a non-empty UCC are listed. With both present, NSE
                        // comes first and its UCC is shown; with neither, the list stays empty and
                        // lblUCC is unchanged.
                        if (!isExchangeChanged)
                        {
                            while (ddlExchange.Items.Count > 0)
                            {
                                ddlExchange.Items.RemoveAt(0);
                            }
                            if ((objResponse.ResponseDataset.Tables[0].Rows[0]["sNSEUCC"].ToString() != string.Empty)
                                && (objResponse.ResponseDataset.Tables[0].Rows[0]["sBSEUCC"].ToString() != string.Empty))
                            {
                                lblUCC.Text = objResponse.ResponseDataset.Tables[0].Rows[0]["sNSEUCC"].ToString();
                                ddlExchange.Items.Add(itemNsE);
                                ddlExchange.Items.Add(itemBSE);
                                ddlExchange.SelectedIndex = 0;
                            }
                            else if ((objResponse.ResponseDataset.Tables[0].Rows[0]["sNSEUCC"].ToString() != string.Empty)
                                && (objResponse.ResponseDataset.Tables[0].Rows[0]["sBSEUCC"].ToString() == string.Empty))
                            {
                                lblUCC.Text = objResponse.ResponseDataset.Tables[0].Rows[0]["sNSEUCC"].ToString();
                                ddlExchange.Items.Add(itemNsE);
                            }
                            else if ((objResponse.ResponseDataset.Tables[0].Rows[0]["sNSEUCC"].ToString() == string.Empty)
                              && (objResponse.ResponseDataset.Tables[0].Rows[0]["sBSEUCC"].ToString() != string.Empty))
                            {
                                lblUCC.Text = objResponse.ResponseDataset.Tables[0].Rows[0]["sBSEUCC"].ToString();
                                ddlExchange.Items.Add(itemBSE);
                            }
                        }
                        else
                        {
                            // Only the first row's UCC columns are used, chosen by the text of the
                            // selected exchange.
                            if (ddlExchange.SelectedItem.Text == "NSE")
                            {
                                lblUCC.Text = objResponse.ResponseDataset.Tables[0].Rows[0]["sNSEUCC"].ToString();
                            }
                            if (ddlExchange.SelectedItem.Text == "BSE")
                            {
                                lblUCC.Text = objResponse.ResponseDataset.Tables[0].Rows[0]["sBSEUCC"].ToString();
                            }
                        }
                    }
                }
                else
                {
                    // When the lookup fails, both exchanges are added to whatever the list already
                    // holds, and the list and the bid button are disabled.
                    SetErrorMessage(objResponse);
                    ddlExchange.Items.Add(itemNsE);
                    ddlExchange.Items.Add(itemBSE);
                    ddlExchange.Enabled = false;
                    btnBid.Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindUCC", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
 }
