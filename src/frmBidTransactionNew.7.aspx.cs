/*
 * Code-behind methods for an IPO bid entry page. They load an issue's per-category margin,
 * discount, amount and quantity limits into labels and hidden fields, fill the depository and
 * client-type choices for a walk-in client, and work out how many market lots an investment amount
 * buys. SetIPOMarginDetails has to run before the lot calculators, because those read their
 * discount text and flags back from the labels and hidden fields it fills, not from the data
 * source. The walk-in search path runs SelectionChange when the search mode changes, then
 * btnSearchWalkinClient_Click and BindManualClientDetails, which reports failures through
 * SetErrorMessage. Many of the methods catch their own exceptions, write them to ErrorLog and
 * leave the page showing whatever values were set before the failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;
using FT.IPOBL;
using System.Data;

public partial class IPO_frmBidTransactionNew : BasePage
{
    /// <summary>
    /// Gets the IPO Margin Details.
    /// </summary>
    private void SetIPOMarginDetails(string strIPOCode, string strAppCategry)
    {
        // Loads the broker-specific record for the issue and copies it into labels and hidden
        // fields. When the response status is false nothing on the page changes. An exception is
        // logged and swallowed, so labels filled before it keep their new values and the rest keep
        // their old ones. strAppCategry is only passed on to BindCategryDetails.
        try
        {
            IPO objIPO = new IPO(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            GenericResponse objResp = objIPO.GetIPOBrokerSpecificDetails(strIPOCode);
            if (objResp.ResponseStatus)
            {
                // The hidden flags carry each category's format choice across postbacks. The lot
                // calculators compare them with "1" to decide whether a percent discount is taken
                // as a share of the price.
                hdnRetMarginFlag.Value = objIPO.IPODetails.MinRetailMarginFlag;
                hdnNIBMarginFlag.Value= objIPO.IPODetails.MinNIBMarginFlag;
                hdnQIBMarginFlag.Value = objIPO.IPODetails.MinQIBMarginFlag;
                hdnEMPMarginFlag.Value = objIPO.IPODetails.MinEMPMarginFlag;
                hdnNonCustMarginFlag.Value = objIPO.IPODetails.MinNonCustMarginFlag;
               

                // A flag of "1" shows the value with default formatting and a "%" suffix, so 12.5
                // becomes "12.5%". Any other flag shows it as a two-decimal amount, so the same
                // value becomes "12.50".
                if (objIPO.IPODetails.MinRetailMarginFlag == "1")
                    lblMarginRetail.Text = objIPO.IPODetails.MinRetailMargin.ToString() + "%";
                else
                    lblMarginRetail.Text = objIPO.IPODetails.MinRetailMargin.ToString("0.00");

                if (objIPO.IPODetails.MinNIBMarginFlag == "1")
                    lblMarginNIB.Text = objIPO.IPODetails.MinNIBMargin.ToString() + "%";
                else
                    lblMarginNIB.Text = objIPO.IPODetails.MinNIBMargin.ToString("0.00");

                if (objIPO.IPODetails.MinQIBMarginFlag == "1")
                    lblMarginQIB.Text = objIPO.IPODetails.MinQIBMargin.ToString() + "%";
                else
                    lblMarginQIB.Text = objIPO.IPODetails.MinQIBMargin.ToString("0.00");

                if (objIPO.IPODetails.MinEMPMarginFlag == "1")
                    lblMarginEMP.Text = objIPO.IPODetails.MinEMPMargin.ToString() + "%";
                else
                    lblMarginEMP.Text = objIPO.IPODetails.MinEMPMargin.ToString("0.00");

                if (objIPO.IPODetails.MinNonCustMarginFlag == "1")
                    lblMarginNonCust.Text = objIPO.IPODetails.MinNonCustMargin.ToString() + "%";
                else
                    lblMarginNonCust.Text = objIPO.IPODetails.MinNonCustMargin.ToString("0.00");

                // Discount flags are stored the same way. The "%" written on the discount labels
                // below is what CalculateInvestmentLots and FillInvestData look for when they
                // parse the discount back.
                hdnRetDiscountFlag.Value = objIPO.IPODetails.DiscountRetFlag;
                hdnNIBDiscountFlag.Value = objIPO.IPODetails.DiscountNIBFlag;
                hdnQIBDiscountFlag.Value = objIPO.IPODetails.DiscountQIBFlag;
                hdnEMPDiscountFlag.Value = objIPO.IPODetails.DiscountEMPFlag;
                hdnNonCustDiscountFlag.Value = objIPO.IPODetails.DiscountNonCustFlag;
               
                if (objIPO.IPODetails.DiscountRetFlag == "1")
                    lblDiscountRetail.Text = objIPO.IPODetails.RetailDiscount.ToString() + "%";
                else
                    lblDiscountRetail.Text = objIPO.IPODetails.RetailDiscount.ToString("0.00");

                if (objIPO.IPODetails.DiscountNIBFlag == "1")
                    lblDiscountNIB.Text = objIPO.IPODetails.NIBDiscount.ToString() + "%";
                else
                    lblDiscountNIB.Text = objIPO.IPODetails.NIBDiscount.ToString("0.00");

                if (objIPO.IPODetails.DiscountQIBFlag == "1")
                    lblDiscountQIB.Text = objIPO.IPODetails.QIBDiscount.ToString() + "%";
                else
                    lblDiscountQIB.Text = objIPO.IPODetails.QIBDiscount.ToString("0.00");

                if (objIPO.IPODetails.DiscountEMPFlag == "1")
                    lblDiscountEMP.Text = objIPO.IPODetails.EMPDiscount.ToString() + "%";
                else
                    lblDiscountEMP.Text = objIPO.IPODetails.EMPDiscount.ToString("0.00");
                
                lblMaxBidAmtRetail.Text = objIPO.IPODetails.MaxRetailAmount.ToString("0.00");
                lblMaxBidAmtEMP.Text = objIPO.IPODetails.MaxEMPAmount.ToString("0.00");

                // For this label only offer type "3" can hide the amount, and only when the
                // issue's disclosure flag is 1. Every other offer type shows the two-decimal
                // maximum.
                if ((hdOfferType.Value == "3") && (objIPO.IPODetails.NonCustDisclosedMaxAmtFlag == 1))
                    lblMaxBidAmtNonCust.Text = "Non-Disclosed";
                else
                    lblMaxBidAmtNonCust.Text = objIPO.IPODetails.MaxNonCustAmount.ToString("0.00");

                lblMaxBidQtyRetail.Text = objIPO.IPODetails.RetailMaxBidQty.ToString();
                lblMaxBidQtyEMP.Text = objIPO.IPODetails.EMPMaxBidQty.ToString();
                lblMaxBidQtyNIB.Text = objIPO.IPODetails.NIBMaxBidQty.ToString();
                lblMaxBidQtyQIB.Text = objIPO.IPODetails.QIBMaxBidQty.ToString();
                lblMaxBidQtyNonCust.Text = objIPO.IPODetails.NonCustMaxBidQty.ToString();
                
                lblMinAmtNIB.Text = objIPO.IPODetails.MinNIBAmount.ToString("0.00");
                lblMinAmtQIB.Text = objIPO.IPODetails.MinQIBAmount.ToString("0.00");

                if ((hdOfferType.Value == "3") && (objIPO.IPODetails.NonCustDisclosedMinAmtFlag == 1))
                    lblMinAmtNonCust.Text = "Non-Disclosed";
                else
                    lblMinAmtNonCust.Text = objIPO.IPODetails.MinNonCustAmount.ToString("0.00");

                // Receives the same loaded IPO object together with the application category
                // passed into this method.
                BindCategryDetails(strAppCategry, objIPO);

                // Partial prices are written last and always as two-decimal amounts, with no flag
                // check.
                lblPartialRetail.Text = objIPO.IPODetails.RetPartialPrice.ToString("0.00");
                lblPartialNIB.Text = objIPO.IPODetails.NIBPartialPrice.ToString("0.00");
                lblPartialQIB.Text = objIPO.IPODetails.QIBPartialPrice.ToString("0.00");
                lblPartialEMP.Text = objIPO.IPODetails.EMPPartialPrice.ToString("0.00");                
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "SetIPOMarginDetails",
            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

    }
    /// <summary>
    /// Binds the DPID to the DropdownList.
    /// </summary>
    private void BindDPId(string strDPId, string strDPName)
    {
        // Used when the DP is already known. The dropdown ends up with exactly one entry, whose
        // text is "id-name" and whose value is the id. For an admin user with the walk-in box
        // checked, the same text goes to DPSearchUC; otherwise it goes to txtDPId.
        try
        {
            // Blank values are removed from the dropdownlist first.
            ddlDPId.Items.Clear();
            ListItem li = new ListItem(strDPId + "-" + strDPName , strDPId);
            if (GenericConfigManager.IsAdminUser && chkWalkinClient.Checked == true)
            {
                DPSearchUC.DP = strDPId + "-" + strDPName;
            }
            else
            {
                txtDPId.Text = strDPId + "-" + strDPName;
            }
            // The title attribute gives the option hover text equal to its own text.
            li.Attributes.Add("title", li.Text);
            ddlDPId.Items.Add(li);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindDPId", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Binds the DPID to the dropdownlist.
    /// </summary>
    /// <param name="dtClientDPList"></param>
    private void BindDPId(DataTable dtClientDPList)
    {
        // Fills the dropdown from every row of the client's DP list. An empty table leaves a
        // single "Select" entry. A null table throws inside the try, which leaves the list cleared
        // and the error logged.
        try
        {
            ListItem li = null;
            ddlDPId.Items.Clear();
            if (dtClientDPList.Rows.Count > 0)
            { 
                foreach (DataRow row in dtClientDPList.Rows)
                {
                    // Each row needs sDPIdAndName and sDPId columns. If a column is missing, the
                    // call throws and the list keeps only the rows added before that row.
                    li = new ListItem(row["sDPIdAndName"].ToString(), row["sDPId"].ToString());
                    li.Attributes.Add("title", li.Text);
                    ddlDPId.Items.Add(li);
                }
            }
            else
            {
                li = new ListItem("Select", "Select");
                ddlDPId.Items.Add(li);
            }

            // The text box mirrors the first row, which is also the first dropdown item. With no
            // rows it keeps its previous text.
            if (dtClientDPList.Rows.Count > 0)
            {
                txtDPId.Text = dtClientDPList.Rows[0]["sDPIdAndName"].ToString();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindDPId", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Sets the Error Message in case of failure.
    /// </summary>
    /// <param name="objResp">GenericResponse.</param>
    private void SetErrorMessage(GenericResponse objResp)
    {
        // Does nothing for a successful response. Otherwise each message is prefixed with a line
        // break and a list item tag, so messages A and B produce "<br/><li>A<br/><li>B". The whole
        // string then goes to ShowCustomizedErrorMessage for this page.
        if (!objResp.ResponseStatus)
        {
            string strMsg = string.Empty;
            for (int index = 0; index < objResp.Messages.Count; index++)
            {
                strMsg += "<br/><li>" + objResp.Messages[index];
            }
            ShowCustomizedErrorMessage(strMsg, this.Page, GetType());
        }
    }

    protected void lnkPG_Click(object sender, EventArgs e)
    {
        try
        {
            // Builds the payment gateway query string from the logged-in user's identifiers,
            // appending each value as it is and in this fixed order.
            StringBuilder strBldr = new StringBuilder();
            strBldr.Append("UserID=" + SessionManager.GetLoggedinUser.UserId);
            strBldr.Append("&UserCode=" + SessionManager.GetLoggedinUser.UserCode);
            strBldr.Append("&GroupID=" + SessionManager.GetLoggedinUser.GroupId);
            // A missing Product entry and an empty one both convert to an empty string, so either
            // case sends Product=NetNet.
            if (Convert.ToString(Session["Product"]) == "")
            {
                strBldr.Append("&Product=NetNet");
            }
            else
            {
                strBldr.Append("&Product=" + Convert.ToString(Session["Product"]));
            }
            // Key is a session id looked up for this user id and group id using the OC profile
            // database connection.
            strBldr.Append("&Key=" + IPOCommonMethods.GetSessionId(SessionManager.GetLoggedinUser.UserId,
                SessionManager.GetLoggedinUser.GroupId, SessionManager.GetLoggedinUser.UserInfo.OCProfileDBConString));
            strBldr.Append("&OCTokenID=" + SessionManager.GetLoggedinUser.OCToken);
            strBldr.Append("&DealerCode=" + SessionManager.GetLoggedinUser.UserCode);
            strBldr.Append("&GroupCode=" + SessionManager.GetLoggedinUser.GroupCode);
            strBldr.Append("&ManagerID=" + SessionManager.GetLoggedinUser.UserInfo.OMIP);

            string strUrl = string.Empty;

            strUrl = "../PaymentGateway/SendDataPG.aspx?" + strBldr.ToString();
            // The gateway page opens in a new browser window through a script block registered on
            // this page, so the bid page stays loaded. Nothing here waits for the payment result,
            // which is why the balance label asks the user to refresh afterwards.
            this.Page.ClientScript.RegisterClientScriptBlock(typeof(Page), "",
                "<script language=javascript>window.open('" + strUrl + "');</script>");
            lblIPOAvailAmtMsg.Text = "Click on the refresh button to check the exact balance once the PG transaction is done";
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "lnkPG_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Finds a registrar name by id. It fetches the registrar list by passing two empty strings,
    /// then scans the first table. Ids are compared as strings, so a row value of 7 matches an
    /// iRegestrarId of 7. Returns the first match's name, or an empty string when nothing matches,
    /// the status is false, there is no dataset, or an exception occurs.
    /// </summary>
    private string GetRegistrar(int iRegestrarId)
    { 
        string strName = string.Empty;
        GenericResponse objGenResp = null;
        DataTable objDT = null;
        string strRegistrarName = string.Empty;
        string strShortName = string.Empty;
        try
        {
            Registrar objReg = new Registrar(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            objGenResp = objReg.GetRegistrar(strRegistrarName, strShortName);
            if (objGenResp.ResponseDataset != null)
            {
                if (objGenResp.ResponseStatus)
                {
                    objDT = objGenResp.ResponseDataset.Tables[0];
                    if (objDT.Rows.Count > 0)
                    {
                        foreach (DataRow row in objDT.Rows)
                        { 
                            if(row["nRegistrarID"].ToString()== iRegestrarId.ToString())
                            {
                                strName = row["sRegistrarName"].ToString();
                                return strName;
                            }
                        }
                        
                    }
                    
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindRegistrar",
                GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
         return strName;
    }

    private bool CalculateLots_ServerValidate()
    {
        // Checks the calculator price on the server. Returns true only if the price lies between
        // floor and cap and is a whole multiple of the tick size. Every check runs even after one
        // fails. A parse failure (an empty or non-numeric box) or a zero tick with a positive
        // price (decimal division by zero) ends in the catch and returns false.
        bool blnret = true;
        try
        {
            // The price is compared as a double with the floor and cap, so a price with paise is
            // checked like a whole one.
            string strLowerLimit = txtCalcPrice.Text;
            string strInvestmentAmt = txtInvstAmt.Text;
            double dFloorP = 0;
            double dCapP = 0;
            string strTickSizeP = lblTickSize.Text;

            // A hidden floor falls back to the tick size, so the lowest accepted price is one
            // tick. A hidden cap falls back to the fixed value 999998.
            if (lblFloorPrice.Text == "Non-Disclosed")
                dFloorP = Convert.ToDouble(lblTickSize.Text);
            else
                dFloorP = Convert.ToDouble(lblFloorPrice.Text);

            if (lblCapPrice.Text == "Non-Disclosed")
                dCapP = 999998;
            else
                dCapP = Convert.ToDouble(lblCapPrice.Text);

            // For Cheking cut off price should in Rang
            if (Convert.ToDouble(strLowerLimit) < dFloorP)
            {
                blnret = false;
            }
            if (Convert.ToDouble(strLowerLimit) > dCapP)
            {
                blnret = false;
            }
            // A price of zero or less skips the tick test. Such a price has already failed the
            // floor check whenever the floor is positive.
            if (Convert.ToDouble(strLowerLimit) > 0)
            {
                // Both sides are scaled by 100 before taking the remainder, in decimal so that a
                // tick such as 0.05 leaves no binary rounding remainder. Price 155 with tick 5
                // gives 15500 % 500 = 0 and passes; 153 leaves 300 and fails.
                if ((Convert.ToDecimal(strLowerLimit) * 100) % (Convert.ToDecimal(strTickSizeP) * 100) != 0)
                {
                    blnret = false;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "CalculateLots_ServerValidate",
            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            blnret = false;
        }
        return blnret;
    }

    protected void txtInvstAmt_Changed(object sender, EventArgs e)
    {
        // Recalculates only when an amount has been entered. An empty amount box leaves the old
        // lot and quantity labels in place.
        if (!string.IsNullOrEmpty(txtInvstAmt.Text))
        {
            CalculateInvestmentLots();
        }
    }

    protected void txtCalcPrice_Changed(object sender, EventArgs e)
    {
        // This handler tests the amount box, not the price box. An empty or invalid price is
        // caught by CalculateLots_ServerValidate, which returns false, so the labels stay cleared.
        if (!string.IsNullOrEmpty(txtInvstAmt.Text))
        {
            CalculateInvestmentLots();
        }
    }

    /// <summary>
    /// Turns the entered amount and price into a lot count, a quantity and an amount cut down to
    /// whole lots, after applying the selected category's discount to the price. The labels are
    /// cleared first, so a failed validation or an exception leaves them empty. The amount box is
    /// rewritten only on success.
    /// </summary>
    private void CalculateInvestmentLots()
    {
        try
        {
            // Clear the existing lot and qty values first.
            lblResutLots.Text = string.Empty;
            lblResutQty.Text = string.Empty;

            if (CalculateLots_ServerValidate())
            {

                double MLot = Convert.ToDouble(lblMktLot.Text);
                double Price;

                string InvstAmt = txtInvstAmt.Text;
                // The calculator price is used here, not the floor or cap label. Validation has
                // already limited it to the floor-cap range and to tick steps.
                Price = Convert.ToDouble(txtCalcPrice.Text);
                // The amount may have paise, as it has after the box is rewritten below.
                double InvstAmt1 = Convert.ToDouble(InvstAmt);

                double lDiscount=0;
                bool blnPercentage = true;
                string lDiscForLot = "";
                // The selected category decides which discount label to read: "1" retail, "2" NIB,
                // "3" QIB, "4" EMP. A trailing "%" is cut off before parsing and keeps
                // blnPercentage true. "NonCustodian" gets a zero discount, and any other value
                // also keeps the initial zero.
                if (ddlIPOCategory.SelectedItem.Value == 1.ToString())
                {
                    //If discount percentage sent in format 25% , so remove it.
                    if (lblDiscountRetail.Text.Contains("%"))
                    {
                        lDiscForLot = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                        blnPercentage = true;
                    }
                    else
                    {
                        lDiscForLot = lblDiscountRetail.Text;
                        blnPercentage = false;
                    }
                    lDiscount = Convert.ToDouble(lDiscForLot);
                }
                else if (ddlIPOCategory.SelectedItem.Value == 3.ToString())
                {
                    //If discount percentage sent in format 25% , so remove it.
                    if (lblDiscountQIB.Text.Contains("%"))
                    {
                        lDiscForLot = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                        blnPercentage = true;
                    }
                    else
                    {
                        lDiscForLot = lblDiscountQIB.Text;
                        blnPercentage = false;
                    }
                    lDiscount = Convert.ToDouble(lDiscForLot);
                }

                else if (ddlIPOCategory.SelectedItem.Value == 2.ToString())
                {
                    //If discount percentage sent in format 25% , so remove it.
                    if ( lblDiscountNIB.Text.Contains("%"))
                    {
                        lDiscForLot = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                        blnPercentage = true;
                    }
                    else
                    {
                        lDiscForLot = lblDiscountNIB.Text;
                        blnPercentage = false;
                    }
                    lDiscount = Convert.ToDouble(lDiscForLot);
                }
                else if (ddlIPOCategory.SelectedItem.Value == 4.ToString())
                {
                    //If discount percentage sent in format 25% , so remove it.
                    if (lblDiscountEMP.Text.Contains("%"))
                    {
                        lDiscForLot = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                        blnPercentage = true;
                    }
                    else
                    {
                        lDiscForLot = lblDiscountEMP.Text;
                        blnPercentage = false;
                    }
                    lDiscount = Convert.ToDouble(lDiscForLot);
                }

                else if (ddlIPOCategory.SelectedItem.Value == "NonCustodian")
                {
                    lDiscForLot = "0.00";
                    blnPercentage = false;
                    lDiscount = Convert.ToDouble(lDiscForLot);
                }
                // A percent discount becomes a share of the price only when the selected
                // category's margin flag is "1": price 500 with "10%" becomes 500 - 50 = 450.
                // Without that flag the parsed number is subtracted as an amount, so "10%" gives
                // 490. For "NonCustodian" the condition tests the EMP margin flag, but the
                // discount is zero in both branches.
                if (hdnRetMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == 1.ToString() || hdnNIBMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == 2.ToString()
                    || hdnQIBMarginFlag.Value  == "1" && ddlIPOCategory.SelectedItem.Value == 3.ToString() || hdnEMPMarginFlag.Value  == "1" && ddlIPOCategory.SelectedItem.Value == 4.ToString() || hdnEMPMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == "NonCustodian")
                {
                    if (blnPercentage)
                    {
                        lDiscount = Price * (lDiscount / 100);
                        Price = Price - lDiscount;
                    }
                    else
                    {
                        Price = Price - lDiscount;
                    }
                
                }
                else
                {
                    Price = Price - lDiscount;
                }

                // mul is the cost of one lot at the discounted price. With a lot of 10 at price
                // 450 it is 4500, and 100000 / 4500 = 22.22 gives 22 lots, "220 Qty" and an amount
                // of 99000. A zero lot or price makes the quotient infinite or NaN, and
                // Convert.ToInt32 then throws into the catch.
                double mul = MLot * Price;
                string iLot = Convert.ToString(InvstAmt1 / mul);
                // The fraction is read by splitting the quotient's text at '.'. A whole quotient
                // such as 22 has no second part, so blnRound stays false and the rounded value is
                // used unchanged.
                string[] arrSplit = iLot.Split('.');
                bool blnRound = false;
                double dif;
                if (arrSplit.Length > 1)
                {
                    if (!string.IsNullOrEmpty(arrSplit[1]))
                    {
                        dif = Convert.ToDouble(iLot) - Convert.ToDouble(arrSplit[0]);
                        if (dif >= 0.5)
                            blnRound = true;
                    }
                }
                long InvstLots;
                // The quotient is rounded to the nearest whole number, a half up. When the fraction
                // found above is at least one half, the count came out one lot high and is stepped
                // back. For example, 10000 / 1500 = 6.67 rounds to 7 and then drops to 6, and 6.5
                // rounds to 7 and drops to 6.
                InvstLots = Convert.ToInt32(Math.Round(InvstAmt1 / mul, MidpointRounding.AwayFromZero));
                if (blnRound)
                {
                    InvstLots =  InvstLots- 1;
                }
                lblResutLots.Text = Convert.ToString(InvstLots) + " Lots";
                lblResutQty.Text = Convert.ToInt32(InvstLots * MLot).ToString() + " Qty";
                // The amount box is rewritten to a whole number of lots. Running the calculation
                // again on a value such as 99000 / 4500 gives exactly 22 and the same count.
                txtInvstAmt.Text = Convert.ToString(InvstLots * mul);

            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "CalculateInvestmentLots",
            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            lblResutLots.Text = string.Empty;

        }
    }

    /// <summary>
    /// Prefills the calculator with a default amount of 200000 at the cap price, or 999998 when the
    /// cap is hidden, and shows how many whole lots that buys after the category discount. The
    /// price box is written before the discount is taken, so it shows the undiscounted price. This
    /// method does not check the price against floor, cap or tick size.
    /// </summary>
    private void FillInvestData()
    {
        try
        {
            double mul=0;
            double Price;
            bool blnPercentage = true;
            int iInvstmentAmt = 200000;
            if (lblCapPrice.Text == "Non-Disclosed")
            {
                Price = 999998;
            }
            else
            {
                Price = Convert.ToDouble(lblCapPrice.Text);
            }
            double MLot = Convert.ToDouble(lblMktLot.Text);
            double lDiscount = 0;
            txtCalcPrice.Text = Convert.ToString(Price);
            string lDiscForLot = "";
            // Uses the same category-to-label mapping and "%" parsing as CalculateInvestmentLots,
            // except that the zero-discount category is matched by the value "99".
            if (ddlIPOCategory.SelectedItem.Value == 1.ToString())
            {
                //If discount percentage sent in format 25% , so remove it.
                if (lblDiscountRetail.Text.Contains("%"))
                {
                    lDiscForLot = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                    blnPercentage = true;
                }
                else
                {
                    lDiscForLot = lblDiscountRetail.Text;
                    blnPercentage = false;
                }
                lDiscount = Convert.ToDouble(lDiscForLot);
            }
            else if (ddlIPOCategory.SelectedItem.Value == 3.ToString())
            {
                //If discount percentage sent in format 25% , so remove it.
                if (lblDiscountQIB.Text.Contains("%"))
                {
                    lDiscForLot = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                    blnPercentage = true;
                }
                else
                {
                    lDiscForLot = lblDiscountQIB.Text;
                    blnPercentage = false;
                }
                lDiscount = Convert.ToDouble(lDiscForLot);
            }

            else if (ddlIPOCategory.SelectedItem.Value == 2.ToString())
            {
                //If discount percentage sent in format 25% , so remove it.
                if (lblDiscountNIB.Text.Contains("%"))
                {
                    lDiscForLot = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                    blnPercentage = true;
                }
                else
                {
                    lDiscForLot = lblDiscountNIB.Text;
                    blnPercentage = false;
                }
                lDiscount = Convert.ToDouble(lDiscForLot);
            }
            else if (ddlIPOCategory.SelectedItem.Value == 4.ToString())
            {
                //If discount percentage sent in format 25% , so remove it.
                if (lblDiscountEMP.Text.Contains("%"))
                {
                    lDiscForLot = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                    blnPercentage = true;
                }
                else
                {
                    lDiscForLot = lblDiscountEMP.Text;
                    blnPercentage = false;
                }
                lDiscount = Convert.ToDouble(lDiscForLot);
            }

            else if (ddlIPOCategory.SelectedItem.Value == "99")
            {
                lDiscForLot = "0.00";
                blnPercentage = false;
                lDiscount = Convert.ToDouble(lDiscForLot);
            }
            // With the margin flag at "1", a percent discount becomes a share of the price before
            // subtraction; otherwise the parsed number is subtracted directly. Cap 100, a lot of
            // 150 and no discount give mul 15000, and 200000 / 15000 = 13.33 yields 13 lots, "1950
            // Qty" and an amount of 195000.
            if (hdnRetMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == 1.ToString() || hdnNIBMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == 2.ToString()
              || hdnQIBMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == 3.ToString() || hdnEMPMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == 4.ToString() || hdnNonCustMarginFlag.Value == "1" && ddlIPOCategory.SelectedItem.Value == "99".ToString())
            {
                if (blnPercentage)
                {
                    lDiscount = Price * (lDiscount / 100);
                }
                
                Price = Price - lDiscount;
            }
            else
            {
                Price = Price - lDiscount;
            }

            mul = MLot * Price;
            double iLot = iInvstmentAmt / mul;
            string strLot = Convert.ToString(iInvstmentAmt / mul);
            string[] arrSplit = strLot.Split('.');
            bool blnRound = false;
            double diff;
            long InvstLots;
            // Uses the same fraction test and step-back as CalculateInvestmentLots, so for a
            // positive quotient the count is its whole part.
            if (arrSplit.Length > 1)
            {
                if (!string.IsNullOrEmpty(arrSplit[1]))
                {
                    diff = Convert.ToDouble(strLot) - Convert.ToDouble(arrSplit[0]);
                    if (diff >= 0.5)
                        blnRound = true;
                }
            }
            
            InvstLots = Convert.ToInt32(Math.Round(iInvstmentAmt / mul, MidpointRounding.AwayFromZero));
            if (blnRound)
            {
                InvstLots = InvstLots - 1;
            }
            lblResutLots.Text = Convert.ToString(InvstLots) + " Lots";
            lblResutQty.Text = Convert.ToInt32(InvstLots * MLot).ToString() + " Qty";
            txtInvstAmt.Text = Convert.ToString(InvstLots * mul);

            // For category "99" the computed figures are discarded. Both boxes are emptied, and
            // the labels show zero lots and zero quantity, written without the space used above.
            if (ddlIPOCategory.SelectedItem.Value == "99")
            { 
                txtInvstAmt.Text = "";
                txtCalcPrice.Text = "";
                lblResutLots.Text = "0Lots";
                lblResutQty.Text = "0Qty"; 
            }
            
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "FillInvestData",
            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            lblResutLots.Text = string.Empty;

        }
    }

    /// <summary>
    /// Refills the client-type list only for a walk-in client in online bid mode; in every other
    /// case the dropdown is left untouched. There is no try block here, so errors from the lookup
    /// or from a malformed entry reach the caller.
    /// </summary>
    private void BindClienttypeForWalkIn()
    {
        if (chkWalkinClient.Checked == true)
        {
            if (hdnBidMode.Value == ((int)BidMode.BidOnline).ToString())
            {
                // Display employee in clienttype dropdown.
                if (ddlIPOCategory.SelectedValue == "4")
                {
                    // Category "4" gets a single fixed EMP entry and skips the lookup entirely.
                    ddlClientType.Items.Clear();
                    ListItem liClientType = new ListItem();
                    liClientType.Value = "EMP";
                    liClientType.Text = "EMPLOYEE";
                    ddlClientType.Items.Insert(0, liClientType);
                    return;
                }

                ddlClientType.Items.Clear();
                // Only the first row's ClientTypeCodeName is read from the processed table, as a
                // comma-separated list of code|name pairs. When the lookup returns no rows, the
                // dropdown stays empty after the Clear above.
                GenericResponse objClientTypes = Transaction.GetClientTypeforIPO(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, hdnIPOCode.Value);
                if (objClientTypes.ResponseDataset.Tables[0].Rows.Count > 0)
                {
                    ClientType objClientType = new ClientType(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                    DataTable dtClientType = objClientType.ProcessIPOClientTypeName(objClientTypes.ResponseDataset);
                    string clientTypeCodeName = dtClientType.Rows[0]["ClientTypeCodeName"].ToString();
                    string[] clientTypeCodeNames = clientTypeCodeName.Split(',');
                    DataTable dtClientTypeCodeName = new DataTable();
                    dtClientTypeCodeName.Columns.Add("sClientTypeCode");
                    dtClientTypeCodeName.Columns.Add("sClientTypeName");

                    // Each pair becomes one row, with the code before the bar and the name after
                    // it, so "A|Alpha,B|Beta" binds two items with values A and B. An entry
                    // without a bar makes codeName[1] throw IndexOutOfRangeException.
                    foreach (string str in clientTypeCodeNames)
                    {
                        string[] codeName = str.Split('|');
                        string code = codeName[0];
                        string name = codeName[1];
                        DataRow row = dtClientTypeCodeName.NewRow();
                        row["sClientTypeCode"] = code;
                        row["sClientTypeName"] = name;
                        dtClientTypeCodeName.Rows.Add(row);
                     }
                    ddlClientType.DataSource = dtClientTypeCodeName;
                    ddlClientType.DataTextField = "sClientTypeName";
                    ddlClientType.DataValueField = "sClientTypeCode";
                    ddlClientType.DataBind();
                }
            }
        }
    }

    /// <summary>
    /// Resets the walk-in controls for the chosen search mode. In "S" the search box is hidden and
    /// the DP and beneficiary inputs stay enabled. In "P" the search is by PAN, so the PAN box is
    /// disabled. In "B" the search is by beneficiary id, so DPSearchUC and txtBeneficiaryId are
    /// disabled. hdSearch records the mode, and hdValidPan is set to "N" for "S" and "P".
    /// </summary>
    private void SelectionChange()
    {
        // These resets run before the branch for every mode. Each mode therefore starts with
        // DPSearchUC1 and txtBeneficiaryId_R hidden, DPSearchUC and txtBeneficiaryId enabled, and
        // the beneficiary box empty.
        DPSearchUC1.Visible = false;
        txtBeneficiaryId_R.Visible = false;
        DPSearchUC.Enabled = true;
        txtBeneficiaryId.Enabled = true;
        txtBeneficiaryId.Text = string.Empty;
        if (ddlSearch.SelectedValue == "S")
        {
            lblSearchText.Visible = false;
            txtSearchText.Visible = false;
            btnSearchWalkinClient.Visible = false;
            strDPBenefLabel1 = DP_ID;
            strDPBenefLabel2 = BENEFICIARY_ID;
            hdSearch.Value = "S";
            hdValidPan.Value = "N";
            DPSearchUC.Visible = true;
            DPSearchUC.DP = string.Empty;
            ddlDPId.Visible = false;
            DPSearchUC.Enabled = true;
            ddlBeneficiaryId.Visible = false;
            txtBeneficiaryId.Visible = true;
            txtDPId.Visible = false;
            txtPanNo.Enabled = true;
        }
        else
        {
            lblSearchText.Visible = true;
            txtSearchText.Visible = true;
            btnSearchWalkinClient.Visible = true;
            if (ddlSearch.SelectedValue == "P")
            {
                strDPBenefLabel1 = DP_ID;
                strDPBenefLabel2 = BENEFICIARY_ID;
                hdSearch.Value = "P";
                lblSearchText.Text = "Pan No.:";
                txtPanNo.Enabled = false;
                tdlblBeneficiaryId.Visible = true;
                txtBeneficiaryId.Visible = true;
                ddlBeneficiaryId.Visible = false;
                tdDPBenefLabel1.Visible = true;
                DPSearchUC.Visible = true;
                DPSearchUC.DP = string.Empty;
                txtDPId.Visible = false;
                hdValidPan.Value = "N";
                ddlDPId.Visible = false; 
            }
            else if (ddlSearch.SelectedValue == "B")
            {
                hdSearch.Value = "B";
                lblSearchText.Text = "Beneficiary Id:";
                txtBeneficiaryId.Visible = true;
                ddlBeneficiaryId.Visible = false;
                txtPanNo.Enabled = true;
                ddlDPId.Visible = false;
                strDPBenefLabel1 = DP_ID;
                strDPBenefLabel2 = BENEFICIARY_ID;
                tdDPBenefLabel1.Visible = true;
                DPSearchUC.Visible = true;
                DPSearchUC.DP = string.Empty;
                txtDPId.Visible = false;
                DPSearchUC.Enabled = false;
                txtBeneficiaryId.Enabled = false;
            }
        }
        // Search text and DP text are cleared for every mode after the branch, and ClearFields is
        // called last.
        txtSearchBeneficiaryId.Visible = false;
        txtSearchText.Text = string.Empty;
        txtDPId.Text = string.Empty;
        ClearFields();
    }

    protected void ddlSearch_OnSelectedIndexChanged(object sender, EventArgs e)
    {
        SelectionChange();
    }

    /// <summary>
    /// Runs the walk-in lookup with the search text as a PAN in mode "P" or as a beneficiary id in
    /// mode "B"; in any other mode both values are empty. The label fields are set with beneficiary
    /// first, the reverse of the order SelectionChange uses. The lookup is always called with
    /// bBeneficiaryId false.
    /// </summary>
    protected void btnSearchWalkinClient_Click(object sender, EventArgs e)
    {
        lblErrorMsg.Text = string.Empty;
        string panNo = string.Empty;
        string clientBeneficaryId = string.Empty;
        txtSearchBeneficiaryId.Visible = false;
        DPSearchUC1.Visible = false;
        if (ddlSearch.SelectedValue == "P")
        {
            hdSearch.Value = "P";
            panNo = txtSearchText.Text;
            strDPBenefLabel2 = DP_ID;
            strDPBenefLabel1 = BENEFICIARY_ID;
        }
        else if (ddlSearch.SelectedValue == "B")
        {
            hdSearch.Value = "B";
            clientBeneficaryId = txtSearchText.Text;
            ddlBeneficiaryId.Visible = false;
            strDPBenefLabel1 = BENEFICIARY_ID;
            strDPBenefLabel2 = DP_ID;
        }
       
        BindManualClientDetails(panNo, clientBeneficaryId, false);
    }

    /// <summary>
    /// Looks up a walk-in client by upper-cased PAN or by beneficiary id. hdValidPan is set to "Y"
    /// on entry. It falls back to "N", with the DP and beneficiary boxes cleared, whenever the
    /// final response status is false. That includes the exception path, where the message for code
    /// IPO11 is added first.
    /// </summary>
    private void BindManualClientDetails(string strPANNo, string strClientBeneficiaryId, bool bBeneficiaryId)
    {
        GenericResponse objGenResp = new GenericResponse();
        try
        {
            hdValidPan.Value = "Y";
            UserDetails objUser = new UserDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
            // An id starting with "IN" is sent without its first eight characters, so
            // "IN12345678901234" is sent as "78901234". Such an id shorter than eight characters
            // throws here and takes the exception path.
            if (strClientBeneficiaryId.StartsWith("IN"))
            {
                objGenResp = objUser.GetManualClientDetails(strPANNo.ToUpper(), strClientBeneficiaryId.Substring(8), bBeneficiaryId);
            }
            else
            {
                objGenResp = objUser.GetManualClientDetails(strPANNo.ToUpper(), strClientBeneficiaryId, bBeneficiaryId);
            }
            
            // Client details are applied only when the first table has at least one row. The PAN
            // box then takes sPAN from the first row, even when the search was by beneficiary id.
            // With no rows only hidClientType is emptied, and the status check below decides
            // whether an error is shown.
            if (objGenResp.ResponseDataset != null && objGenResp.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                SetManualClientDetails(objUser, objGenResp.ResponseStatus, bBeneficiaryId, strClientBeneficiaryId);
                txtPanNo.Text=objGenResp.ResponseDataset.Tables[0].Rows[0]["sPAN"].ToString();
            }
            else
                hidClientType.Value = string.Empty;

        }
        catch (Exception ex)
        {
            objGenResp.ResponseStatus = false;
            objGenResp.Messages.Add(MsgManager.GetMsgCodeValue("IPO11"));
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindManualClientDetails",
            GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        if (!objGenResp.ResponseStatus)
        {
            SetErrorMessage(objGenResp);
            hdValidPan.Value = "N";
            DPSearchUC.DP = string.Empty;
            txtBeneficiaryId.Text = string.Empty;
        }
        else
            hdValidPan.Value = "Y";
    }
}
