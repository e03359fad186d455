/*
 * Handles the bid button on an IPO bid entry page by turning the form into one
 * FT.IPOBL.Transaction, either for a new bid or for a revision of an existing one; the hdnBidMode
 * hidden field chooses which. Each path fills in the client's identity, which is either a
 * registered client looked up by id or walk-in details typed by an admin. It then adds up to three
 * quantity and price rows with per-category discounts, the best-bid row number, payment details
 * and margin amounts, and stores the result in session under BidConfirmTrans. Walk-in bids are
 * first checked for an earlier bid with the same PAN, and a match raises a confirmation popup;
 * every other bid redirects to frmBidTransactionSummary.aspx. Prices, bid amounts and margins are
 * multiplied by 100 before they are stored, and exceptions inside the handler's try block are only
 * written to the error log.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using FT.IPOBL;
using FT;
using FT.GenericBL;
using FTWebControl;
using System.Security.Cryptography;
public partial class IPO_frmBidTransactionNew : BasePage
{
    #region BidPlacing

    /// <summary>
    /// Single entry point for both bid modes. It assembles the transaction, parks it in session and
    /// then either redirects or asks about a duplicate PAN. When the client-type check, the custom
    /// validator or the bid-mode test fails, it returns without showing any message.
    /// </summary>
    protected void btnBid_Click(object sender, EventArgs e)
    {
        // Page.Validate runs every validator on the page, so cvBidTransaction.IsValid, tested
        // below, reflects this postback. The call sits outside the try block, so an exception
        // thrown during validation is not caught by the logging handler at the end.
        Page.Validate();
        // The error label is cleared first so that a message from an earlier postback does not
        // linger when this postback succeeds or ends quietly.
        lblErrorMsg.Text = string.Empty;
        try
        {
            // The whole handler depends on IsClientTypeForIPOAvailable for the logged-in user id
            // and group; when it returns false, nothing is built and nothing is shown. The check
            // always uses the logged-in user, even when an admin is bidding for another client.
            if (IsClientTypeForIPOAvailable(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId))
            {
                double blnAmt1;
                // The amounts for rows two and three and the best amount start at zero. When the
                // second or third bid row is left blank, its amount stays 0 and still takes part
                // in the equality tests of the best-bid tie-breaks further down. Amounts are held
                // multiplied by 100 to match BestBidAmount.
                double blnAmt2 = 0;
                double blnAmt3 = 0;
                double blnAmtBest = 0;
                // Discounts also start at zero, so a category value that matches no branch of the
                // if/else chains below leaves the row's discount at 0.
                double Discount1 = 0;
                double Discount2 = 0;
                double Discount3 = 0;
                // Only this one custom validator is consulted before the bid is built;
                // Page.Validate above has already evaluated it.
                if (cvBidTransaction.IsValid)
                {
                    GenericResponse objGenericResponse = new GenericResponse();
                    objGenericResponse.ResponseStatus = true;
                    #region "Bid Placing"
                    // New mode is recognised by comparing the hidden field with the integer value
                    // of BidModeValue.New written as a string; any other value falls through to
                    // the revision test.
                    if (hdnBidMode.Value == ((int)BidModeValue.New).ToString())
                    {
                      
                        // An external application number, when one is given, must have exactly
                        // IPO_APPLICATION_NUMBER_LENGTH characters; a mismatch shows message IPO32
                        // and stops the handler. An empty number passes this test, and a later
                        // Convert.ToInt64 on empty text throws into the catch block.
                        if (((chkExternalApp.Checked && txtApplicationNo.Text.Length > 0) && (txtApplicationNo.Text.Length != IPOConfigManager.IPO_APPLICATION_NUMBER_LENGTH)))
                        {
                            BasePage.ShowCustomizedErrorMessage(MsgManager.GetMsgCodeValue("IPO32"), Page, GetType());
                            return;
                        }
                        // The transaction is bound to the user's IPO web connection string. Every
                        // property set below goes onto this single object, which is stored in
                        // session near the end.
                        FT.IPOBL.Transaction objTransaction = new FT.IPOBL.Transaction(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                        objTransaction.IPOCode = hdnIPOCode.Value;
                        objTransaction.BidMode = (int)BidModeValue.New;

                        // An admin bids on behalf of a client picked through ClientIdSearchUC or
                        // typed in as a walk-in. Other users bid only for themselves, in the else
                        // branch further down.
                        if (GenericConfigManager.IsAdminUser)
                        {
                            string u1 = string.Empty;
                            string g1 = string.Empty;
                            // For a walk-in, only the group is taken, from the search control's
                            // group drop-down, so u1 stays empty and becomes the walk-in's
                            // ClientId. A registered client supplies both the client id and the
                            // group.
                            if (chkWalkinClient.Checked)
                            {
                                g1 = ClientIdSearchUC.GroupIdControl.SelectedValue;
                            }
                            else
                            {
                                u1 = ClientIdSearchUC.ClientId;
                                g1 = ClientIdSearchUC.GroupId;
                            }
                            if (chkWalkinClient.Checked)
                            {
                                // On this path no lookup is made for the walk-in: every User field
                                // is copied from the form. WAUserId is fixed to "0", BranchCode
                                // reuses the group id, and ManualClient is set on the transaction.
                                objTransaction.User.WAUserId = "0";
                                objTransaction.User.ClientId = u1;
                                objTransaction.User.GroupId = g1;
                                objTransaction.User.BranchCode = g1;
                                objTransaction.User.FirstName = txtClientName.Text;
                                objTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                                // The category is parsed with Convert.ToInt32, so the selected
                                // value must be numeric text or the catch block takes over.
                                objTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedValue);
                                objTransaction.ManualClient = true;
                                objTransaction.User.BrokerCode = txtBroker.Text;
                                objTransaction.User.SubBrokerCode = txtSubBroker.Text;
                              
                                // hdSearch chooses where the walk-in's depository details come
                                // from. "P" uses either the beneficiary drop-down or DPSearchUC1
                                // with the search text box, and "B" uses txtBeneficiaryId_R with
                                // txtDPId. Any other value is treated as "S" and uses DPSearchUC.
                                // The letter itself is also passed on as sHdSearch.
                                if (hdSearch.Value == "P")
                                {
                                    objTransaction.sHdSearch = ("P");
                                    objTransaction.User.PAN = txtPanNo.Text.ToUpper();
                                    // The value "-100" in the beneficiary drop-down, or a visible
                                    // search beneficiary text box, switches to the searched
                                    // details. The PAN typed above is then replaced by
                                    // strSearchPanNo, and the DP id and name are split from
                                    // DPSearchUC1.DP at its first '-'.
                                    if (ddlBeneficiaryId.SelectedItem.Value == "-100" || txtSearchBeneficiaryId.Visible == true)
                                    {
                                        objTransaction.User.PAN = strSearchPanNo;
                                        // DPSearchUC1.DP must contain a '-'. Without one, IndexOf
                                        // returns -1 and Substring(0, -1) throws. Example:
                                        // "12345678-Some DP" gives DPId "12345678" and DPIdName
                                        // "Some DP".
                                        objTransaction.User.DPId = DPSearchUC1.DP.Substring(0, DPSearchUC1.DP.IndexOf('-'));
                                        objTransaction.User.DPIdName = DPSearchUC1.DP.Substring(DPSearchUC1.DP.IndexOf('-') + 1);
                                        objTransaction.User.BeneficiaryId = txtSearchBeneficiaryId.Text;
                                    }

                                    else
                                    {
                                        // The drop-down value is a combined depository string
                                        // whose first eight characters are the DP id. It must be
                                        // at least eight characters long or Substring throws.
                                        string cCsdBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;
                                        objTransaction.User.DPId = cCsdBeneficiaryId.Substring(0, 8);
                                        // DPIdName is taken only when txtDPId has a '-' after its
                                        // first character; otherwise DPIdName is not assigned
                                        // here.
                                        if (txtDPId.Text.IndexOf('-') > 0)
                                        {
                                            objTransaction.User.DPIdName = txtDPId.Text.Substring(txtDPId.Text.IndexOf('-') + 1);
                                        }
                                        // A value that starts with "IN" carries the DP id as an
                                        // eight-character prefix, so only the remainder is the
                                        // beneficiary id; any other value is used whole. Example:
                                        // "IN12345698765432" gives DPId "IN123456" and
                                        // BeneficiaryId "98765432". "1234567890123456" gives DPId
                                        // "12345678" and keeps all 16 characters as BeneficiaryId.
                                        if (cCsdBeneficiaryId.StartsWith("IN"))
                                        {
                                            objTransaction.User.BeneficiaryId = cCsdBeneficiaryId.Substring(8);
                                        }
                                        else
                                        {
                                            objTransaction.User.BeneficiaryId = cCsdBeneficiaryId;
                                        }
                                    }
                                }
                                else if (hdSearch.Value == "B")
                                {
                                    objTransaction.sHdSearch = "B";
                                    objTransaction.User.PAN = txtPanNo.Text.ToUpper();
                                    // In "B" mode the typed beneficiary id follows the same "IN"
                                    // prefix rule. The DP id is always the first eight characters
                                    // of txtDPId, which must therefore hold at least eight
                                    // characters.
                                    if ((txtBeneficiaryId_R.Text.StartsWith("IN")))
                                    {
                                        objTransaction.User.BeneficiaryId = txtBeneficiaryId_R.Text.Substring(8);
                                    }
                                    else
                                    {
                                        objTransaction.User.BeneficiaryId = txtBeneficiaryId_R.Text;
                                    }
                                    objTransaction.User.DPId = txtDPId.Text.Substring(0, 8);
                                    if ((txtDPId.Text.IndexOf('-') > 0))
                                    {
                                        objTransaction.User.DPIdName = txtDPId.Text.Substring((txtDPId.Text.IndexOf('-') + 1));
                                    }
                                }
                                else
                                {
                                    // Any hdSearch value other than "P" or "B", including an empty
                                    // one, is recorded as "S" and uses DPSearchUC. That control's
                                    // DP text must contain a '-' for the split to succeed.
                                    objTransaction.sHdSearch = ("S");
                                    objTransaction.User.PAN = txtPanNo.Text.ToUpper();
                                    objTransaction.User.DPId = DPSearchUC.DP.Substring(0, DPSearchUC.DP.IndexOf('-'));
                                    objTransaction.User.DPIdName = DPSearchUC.DP.Substring(DPSearchUC.DP.IndexOf('-') + 1);
                                    objTransaction.User.BeneficiaryId = txtBeneficiaryId.Text;
                                }
                                // Index 0 of the custodian drop-down counts as no selection and
                                // gives an empty custodian code.
                                objTransaction.User.CustodianCode = ddlIPOCustodianCode.SelectedIndex > 0 ? ddlIPOCustodianCode.SelectedValue : string.Empty;
                                objTransaction.User.Address1 = txtAddress.Text;
                                objTransaction.User.ODINUser = false;
                                // Walk-in bids are always external applications, so the
                                // application number must be numeric text that fits a long. Empty
                                // or non-numeric text makes Convert.ToInt64 throw into the catch
                                // block.
                                objTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                                objTransaction.ExternalApplication = true;
                            }
                            else
                            {
                                string cCsdBeneficiaryId = string.Empty;
                                // A registered client is loaded using the client and group picked
                                // in ClientIdSearchUC, through the OM and PGWDB connection
                                // strings. The assignments after this call then overwrite DP id,
                                // DP name, beneficiary id, category and client type with the
                                // values currently chosen on the form.
                                objTransaction.User.GetRegisteredClientDetails(u1, g1, SessionManager.GetLoggedinUser.UserInfo.OMConString, SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, string.Empty);
                                cCsdBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;
                                objTransaction.User.DPId = cCsdBeneficiaryId.Substring(0, 8);
                                if (txtDPId.Text.IndexOf('-') > 0)
                                {
                                    objTransaction.User.DPIdName = txtDPId.Text.Substring(txtDPId.Text.IndexOf('-') + 1);
                                }
                                if (cCsdBeneficiaryId.StartsWith("IN"))
                                {
                                    objTransaction.User.BeneficiaryId = cCsdBeneficiaryId.Substring(8);
                                }
                                else
                                {
                                    objTransaction.User.BeneficiaryId = cCsdBeneficiaryId;
                                }
                                objTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedItem.Value);
                                objTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                                // A registered client's bid carries a typed application number
                                // only when chkExternalApp is ticked. Otherwise
                                // ExternalApplication is false and ApplicationNo is not set in
                                // this branch.
                                if (chkExternalApp.Checked)
                                {
                                    objTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                                    objTransaction.ExternalApplication = true;
                                }
                                else
                                {
                                    objTransaction.ExternalApplication = false;
                                }
                            }
                        }
                        else
                        {
                            // Non-admin users bid for themselves: the lookup uses the logged-in
                            // user id and group. The depository and category values are then taken
                            // from the form as for an admin's registered client, and no external
                            // application handling is done.
                            objTransaction.User.GetRegisteredClientDetails(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId, SessionManager.GetLoggedinUser.UserInfo.OMConString, SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, string.Empty);
                            string cCsdBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;
                            objTransaction.User.DPId = cCsdBeneficiaryId.Substring(0, 8);
                            if (txtDPId.Text.IndexOf('-') > 0)
                            {
                                objTransaction.User.DPIdName = txtDPId.Text.Substring(txtDPId.Text.IndexOf('-') + 1);
                            }
                            if (cCsdBeneficiaryId.StartsWith("IN"))
                            {
                                objTransaction.User.BeneficiaryId = cCsdBeneficiaryId.Substring(8);
                            }
                            else
                            {
                                objTransaction.User.BeneficiaryId = cCsdBeneficiaryId;
                            }
                            objTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedItem.Value);
                            objTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                        }
                        // Bids counts the filled bid rows. It starts at BidNumber.First for the
                        // required first row and goes up by one for each extra row. While each row
                        // is processed, its current value is the row number written to BestBid.
                        int Bids = (int)BidNumber.First;

                        // BestBidAmount is the page's maximum bid value times 100, the same scale
                        // as the row amounts, so a row whose amount text equals the maximum
                        // becomes the best bid. Example: hdnMaxBidValue "15000" gives 1500000,
                        // txtAmt1 "15000" also gives 1500000, and BestBid becomes the first row's
                        // number.
                        objTransaction.BestBidAmount = Convert.ToDouble(hdnMaxBidValue.Value) * 100;
                        objTransaction.Quantity1 = Convert.ToInt64(txtQuantity1.Text);
                        // Prices and amounts are stored times 100, so 120.50 becomes 12050;
                        // quantity is parsed as a whole number without scaling.
                        objTransaction.Price1 = Convert.ToDouble(txtPrice1.Text) * 100;
                        blnAmt1 = Convert.ToDouble(txtAmt1.Text) * 100;
                        // The comparison uses exact double equality. Both sides come from text
                        // multiplied by the same factor, so identical text gives identical values.
                        // A later row that also matches overwrites BestBid, so before the
                        // tie-breaks below the last matching row holds it.
                        if (objTransaction.BestBidAmount == blnAmt1)
                        {
                            objTransaction.BestBid = Bids;
                            blnAmtBest = blnAmt1;
                        }
                        string strDiscount1;
                        // The category is matched by comparing the drop-down value with each
                        // IPOCategory member's integer written as a string. Each category reads
                        // its own discount label and flag.
                        if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Retail).ToString())
                        {
                            // A "%" is removed by dropping the label's last character, so "10%"
                            // becomes "10". A label without "%" is used as it stands.
                            if (lblDiscountRetail.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountRetail.Text;
                            }
                            // Flag "1" treats the label as a percentage of the price typed in the
                            // text box, not of the ×100 Price1. Any other flag value takes the
                            // label as the discount itself. Example: price 500 with label "10%"
                            // and flag "1" gives 500 × (10 / 100) ≈ 50, computed through a float.
                            // With another flag and label "10", the discount is 10.
                            if (hdnRetDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(strDiscount1);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.QIB).ToString())
                        {
                            // QIB, NIB and Employee follow the same pattern as Retail, each with
                            // its own discount label and flag field.
                            if (lblDiscountQIB.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountQIB.Text;
                            }
                            if (hdnQIBDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(lblDiscountQIB.Text);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.NIB).ToString())
                        {
                            if (lblDiscountNIB.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountNIB.Text;
                            }
                            if (hdnNIBDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(lblDiscountNIB.Text);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Employee).ToString())
                        {
                            if (lblDiscountEMP.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountEMP.Text;
                            }
                            if (hdnEMPDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(lblDiscountEMP.Text);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == "99")
                        {
                            // Category value "99" has no discount label of its own and gets an
                            // explicit discount of 0.
                            Discount1 = 0;
                        }

                        objTransaction.Discount1 = Discount1;
                        // Payable amounts are stored as typed, without the ×100 scaling used for
                        // prices and bid amounts.
                        objTransaction.PayableAmt1 = Convert.ToDouble(txtPayableAmt1.Text);
                        // A second row counts only when both its price box and the txtQty2 box are
                        // non-empty; the quantity itself is read from txtQuantity2.
                        if (txtPrice2.Text != "" && txtQty2.Text != "")
                        {
                            // Bids is incremented before the row's fields are set, so this row is
                            // numbered one after the first row when it becomes BestBid.
                            ++Bids;
                            objTransaction.Quantity2 = Convert.ToInt64(txtQuantity2.Text);
                            objTransaction.Price2 = Convert.ToDouble(txtPrice2.Text) * 100;
                            blnAmt2 = Convert.ToDouble(txtAmt2.Text) * 100;

                            // The second row repeats the first row's category discount rule
                            // against txtPrice2, and reuses strDiscount1 to hold the label with
                            // its "%" removed.
                            if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Retail).ToString())
                            {
                                if (lblDiscountRetail.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountRetail.Text;
                                }
                                if (hdnRetDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(strDiscount1);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.QIB).ToString())
                            {
                                if (lblDiscountQIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountQIB.Text;
                                }
                                if (hdnQIBDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(lblDiscountQIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.NIB).ToString())
                            {
                                if (lblDiscountNIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountNIB.Text;
                                }
                                if (hdnNIBDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(lblDiscountNIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Employee).ToString())
                            {
                                if (lblDiscountEMP.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountEMP.Text;
                                }
                                if (hdnEMPDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(lblDiscountEMP.Text);
                                }
                            }
                            objTransaction.Discount2 = Discount2;

                            // A second row whose amount also equals the maximum replaces the first
                            // row as BestBid here; blnAmtBest records the matched amount for the
                            // tie-breaks.
                            if (objTransaction.BestBidAmount == blnAmt2)
                            {
                                objTransaction.BestBid = Bids;
                                blnAmtBest = blnAmt2;
                            }

                            objTransaction.PayableAmt2 = Convert.ToDouble(txtPayableAmt2.Text);
                        }

                        // The third row is tested independently of the second. A filled third row
                        // with a blank second row still adds only one to Bids, so it is numbered
                        // directly after the first row.
                        if (txtPrice3.Text != "" && txtQty3.Text != "")
                        {
                            ++Bids;
                            objTransaction.Quantity3 = Convert.ToInt64(txtQuantity3.Text);
                            objTransaction.Price3 = Convert.ToDouble(txtPrice3.Text) * 100;
                            blnAmt3 = Convert.ToDouble(txtAmt3.Text) * 100;

                            if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Retail).ToString())
                            {
                                if (lblDiscountRetail.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountRetail.Text;
                                }
                                if (hdnRetDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(strDiscount1);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.QIB).ToString())
                            {
                                if (lblDiscountQIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountQIB.Text;
                                }
                                if (hdnQIBDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(lblDiscountQIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.NIB).ToString())
                            {
                                if (lblDiscountNIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountNIB.Text;
                                }
                                if (hdnNIBDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(lblDiscountNIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Employee).ToString())
                            {
                                if (lblDiscountEMP.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountEMP.Text;
                                }
                                if (hdnEMPDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(lblDiscountEMP.Text);
                                }
                            }
                            objTransaction.Discount3 = Discount3;


                            // As with the second row, a matching third row overwrites any earlier
                            // BestBid and blnAmtBest.
                            if (objTransaction.BestBidAmount == blnAmt3)
                            {
                                objTransaction.BestBid = Bids;
                                blnAmtBest = blnAmt3;
                            }

                            objTransaction.PayableAmt3 = Convert.ToDouble(txtPayableAmt3.Text);
                        }


                        double blnPriceMax;
                        // blnPriceMax is the highest of the three scaled prices. Example: prices
                        // 100, 120 and 110 become 10000, 12000 and 11000. Price1 is not greater
                        // than Price2, and Price2 beats Price3, so the result is 12000.
                        blnPriceMax = (objTransaction.Price1 > objTransaction.Price2) ? (objTransaction.Price1 > objTransaction.Price3) ? objTransaction.Price1 : objTransaction.Price3 : (objTransaction.Price2 > objTransaction.Price3) ? objTransaction.Price2 : objTransaction.Price3;

                        // When two rows have the same amount, these tie-breaks prefer the higher
                        // price. Example: rows 1 and 2 both have amount 2000 (200000, equal to the
                        // maximum) with prices 200 and 100. The loop leaves BestBid at row 2; this
                        // test then sees Price1 20000 > Price2 10000 and sets BestBid to 1.
                        if ((blnAmt1 == blnAmt2) && (blnAmt1 == blnAmtBest) && (objTransaction.Price1 > objTransaction.Price2))
                        {
                            objTransaction.BestBid = 1;
                        }
                        // Row 1 against row 3 uses the same rule. It runs after the row 1 versus
                        // row 2 test, and both pick row 1 whenever both hold.
                        if ((blnAmt1 == blnAmt3) && (blnAmt1 == blnAmtBest) && (objTransaction.Price1 > objTransaction.Price3))
                        {
                            objTransaction.BestBid = 1;
                        }
                        // The row 2 versus row 3 test runs last among the pair tests, so it can
                        // replace a row-1 choice made just above. When all three amounts are
                        // equal, the block below decides instead.
                        if ((blnAmt2 == blnAmt3) && (blnAmt3 == blnAmtBest) && (objTransaction.Price2 > objTransaction.Price3))
                        {
                            objTransaction.BestBid = 2;
                        }

                        // When all three amounts are equal, the highest price wins. Rows are
                        // checked in the order 1, 2, 3, so equal top prices favour the lower row
                        // number.
                        if (blnAmt1 == blnAmt2 && blnAmt1 == blnAmt3)
                        {
                            if (objTransaction.Price1 == blnPriceMax)
                                objTransaction.BestBid = 1;
                            else if (objTransaction.Price2 == blnPriceMax)
                                objTransaction.BestBid = 2;
                            else if (objTransaction.Price3 == blnPriceMax)
                                objTransaction.BestBid = 3;
                        }


                        // TotalBids is the row count narrowed to short.
                        objTransaction.TotalBids = (short)Bids;


                        // The payment mode is the radio list's integer value. The cheque path is
                        // keyed on the literal 2 and the mode is then set to
                        // PaymentModeValue.Cheque, while ASBA is compared with its enum value. In
                        // new mode any other mode gets no payment details.
                        objTransaction.PaymentMode = Convert.ToInt32(rblPaymentMode.SelectedValue);
                        if (objTransaction.PaymentMode == 2)
                        {
                            objTransaction.PaymentMode = (int)PaymentModeValue.Cheque;
                            objTransaction.ChequeNo = txtChequeNo.Text;
                            objTransaction.MICRCode = txtMICRNo.Text;
                            // The bank drop-down's "-1" entry means no bank was chosen, and
                            // ChequeBranch is then left unset.
                            if ((ddlBank.SelectedValue != "-1"))
                            {
                                objTransaction.ChequeBranch = ddlBank.SelectedValue;
                            }
                            string strChequeDt = txtChequeDate.Text;
                            // The typed cheque date goes through ConvertToNormalDate and then
                            // Convert.ToDateTime, which parses with the current culture. A date
                            // that does not parse throws into the catch block.
                            strChequeDt = FT.IPOBL.IPOCommonMethods.ConvertToNormalDate(strChequeDt);
                            DateTime cChequeDate = Convert.ToDateTime(strChequeDt);
                            objTransaction.ChequeDate = cChequeDate;
                        }
                        else if (objTransaction.PaymentMode == (int)PaymentModeValue.ASBA)
                        {
                            objTransaction.PaymentMode = (int)PaymentModeValue.ASBA;
                            // ASBA details keep both the code (SelectedValue) and the display text
                            // of the location and bank drop-downs, plus the typed branch name and
                            // account number.
                            objTransaction.ASBALocationCode = ddlASBALocation.SelectedValue;
                            objTransaction.ASBALocationName = ddlASBALocation.SelectedItem.Text;
                            objTransaction.ASBABankCode = ddlASBABank.SelectedValue;
                            objTransaction.ASBABankName = ddlASBABank.SelectedItem.Text;
                            objTransaction.ASBABranchName = txtASBABranchName.Text;
                            objTransaction.ASBAAccountNo = txtASBAAccountNo.Text;
                        }
                        // The entering user is always the logged-in user. For an admin this
                        // differs from the client on whose behalf the bid is placed.
                        objTransaction.BidEnteredByClientId = SessionManager.GetLoggedinUser.UserId;
                        objTransaction.BidEnteredByGroupId = SessionManager.GetLoggedinUser.GroupId;
                        // The bid type is the integer value of the rblBidType selection and must
                        // parse, like every Convert call on this page.
                        objTransaction.BidType = Convert.ToInt32(rblBidType.SelectedValue);

                        // CalculateMarginAmount runs before lblMarginPay and lblPayableAmt are
                        // read. Both labels are then scaled by 100, and the margin label supplies
                        // both MarginAmount and BidAmount.
                        CalculateMarginAmount();
                        objTransaction.MarginAmount = Convert.ToDouble(lblMarginPay.Text) * 100;
                        objTransaction.PayableAmount = Convert.ToDouble(lblPayableAmt.Text) * 100;
                        objTransaction.BidAmount = Convert.ToDouble(lblMarginPay.Text) * 100;
                        // UCC and Exchange are filled only for open offers, recognised by
                        // comparing with the integer value of OfferType.OpenOffer as text. Other
                        // offers get an empty UCC and Exchange 0.
                        if (hdOfferType.Value == ((int)OfferType.OpenOffer).ToString())
                        {
                            objTransaction.User.UCC = lblUCC.Text;
                        }
                        else
                        {
                            objTransaction.User.UCC = "";
                        }
                        if ((hdOfferType.Value == ((int)OfferType.OpenOffer).ToString()))
                        {

                            // For open offers the exchange is the integer value of ddlExchange.
                            objTransaction.Exchange = Convert.ToInt32(ddlExchange.SelectedValue);
                        }
                        else
                        {
                            objTransaction.Exchange = 0;
                        }
                        // The bid status is carried over unchanged from the hidden field.
                        objTransaction.BidStatus = hdBidStatus.Value;
                        // hdnConfirm is set and the finished transaction is stored before the
                        // duplicate-PAN check. The object is therefore in session under
                        // BidConfirmTrans whether the page redirects or shows the popup.
                        hdnConfirm.Value = "true";
                        Session["BidConfirmTrans"] = objTransaction;
                        // The OfferType query value is trimmed and passed on to the summary page.
                        // If the query string has no OfferType, the ToString call on null throws
                        // and the catch block logs it.
                        string offType2= Request.QueryString["OfferType"].ToString().Trim();
                        // Only walk-in bids are checked for a duplicate PAN; registered clients go
                        // straight to the summary page.
                        if (chkWalkinClient.Checked)
                        {
                            FT.IPOBL.IPOTransaction objIPOBidTransTemp = new FT.IPOBL.IPOTransaction();
                            FT.GenericBL.GenericResponse objResponseTemp = new FT.GenericBL.GenericResponse();
                            // The lookup is keyed on the offer's IPO code, the upper-cased PAN and
                            // the typed application number, using the IPO web connection.
                            objResponseTemp = objIPOBidTransTemp.GetDuplicatePANDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, objTransaction.IPOCode, txtPanNo.Text.ToUpper(), txtApplicationNo.Text);
                            if (objResponseTemp.ResponseStatus)
                            {
                                // Any rows in the first result table mean an earlier bid exists
                                // for this PAN. The user is then asked to confirm through the
                                // mpeDuplicatePAN popup, and this request does not redirect.
                                if (objResponseTemp.ResponseDataset.Tables[0].Rows.Count > 0)
                                {
                                    lblDuplicatePANMessage.Text = "Bid has already placed in this offer using the same PAN number " + txtPanNo.Text.ToUpper() + ".Do you want to continue?";
                                    mpeDuplicatePAN.Show();

                                }
                                else
                                {
                                    // Passing false to Response.Redirect does not end the response
                                    // at once, so no ThreadAbortException reaches the catch block.
                                    // The summary URL carries hdRevision and the offer type.
                                    Response.Redirect("frmBidTransactionSummary.aspx?Revision=" + hdRevision.Value + "&OfferType=" + offType2, false);
                                }
                            }
                            else
                            {
                                // A failed lookup is reported through SetErrorMessage with the
                                // response object, and the page does not redirect.
                                SetErrorMessage(objResponseTemp);
                            }

                        }
                        else
                        {
                            Response.Redirect("frmBidTransactionSummary.aspx?Revision=" + hdRevision.Value + "&OfferType=" + offType2, false);
                        }
                    }
                    #endregion
                    #region BidRevision
                    else if ((hdnBidMode.Value == ((int)BidModeValue.Revision).ToString() && Convert.ToInt32(hdnRevNo.Value) == 0 && hdBidStatus.Value == "P")
                        || (hdnBidMode.Value == ((int)BidModeValue.Revision).ToString() && Convert.ToInt32(hdnRevNo.Value) > 0 && VerifyQtyPrice())
                        || (hdnBidMode.Value == ((int)BidModeValue.Revision).ToString() && Convert.ToInt32(hdnRevNo.Value) == 0 && VerifyQtyPrice() && (hdBidStatus.Value == "CF" || hdBidStatus.Value == "REJ" || hdBidStatus.Value == "M")))
                    {
                        // This revision branch is entered in three cases. The first is an
                        // unrevised bid (hdnRevNo 0) with status "P". The second is a bid already
                        // revised (hdnRevNo above 0) when VerifyQtyPrice returns true. The third
                        // is an unrevised bid with status "CF", "REJ" or "M" when VerifyQtyPrice
                        // returns true. Because of short-circuit evaluation, VerifyQtyPrice is
                        // called only after the mode and revision-number tests hold. A non-numeric
                        // hdnRevNo throws into the catch block. When no case matches, the click
                        // does nothing.
                        if (Convert.ToInt32(hdnRevNo.Value) > 0)
                        {
                            VerifyQtyPrice();
                        }
                        FT.IPOBL.Transaction objTransaction = new FT.IPOBL.Transaction(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString);
                        
                        string u1 = string.Empty;

                        string g1 = string.Empty;
                        // Unlike new mode, an admin's revision takes both the client id and the
                        // group from ClientIdSearchUC, for walk-in and registered clients alike.
                        if (GenericConfigManager.IsAdminUser)
                        {
                            u1 = ClientIdSearchUC.ClientId;
                            g1 = ClientIdSearchUC.GroupId;
                        }
                        else
                        {
                            // A non-admin revises only their own bid, identified by the logged-in
                            // user id and group.
                            u1 = SessionManager.GetLoggedinUser.UserId;
                            g1 = SessionManager.GetLoggedinUser.GroupId;
                        }
                        objTransaction.User.ClientId = u1;
                        objTransaction.User.GroupId = g1;
                        // This split has no '-' check. With no dash in txtDPId, IndexOf returns -1
                        // and the whole text becomes DPIdName, while "12345678-Some DP" gives
                        // "Some DP". The walk-in branch below replaces this value from DPSearchUC.
                        objTransaction.User.DPIdName = txtDPId.Text.Substring(txtDPId.Text.IndexOf('-') + 1);
                        // A walk-in revision always takes the depository from DPSearchUC and the
                        // typed beneficiary id; unlike new mode, there is no hdSearch choice.
                        if (chkWalkinClient.Checked)
                        {
                            objTransaction.User.WAUserId = "0";
                            objTransaction.User.ClientId = u1;
                            objTransaction.User.GroupId = g1;
                            objTransaction.User.BranchCode = g1;
                            objTransaction.User.FirstName = txtClientName.Text;
                            objTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                            objTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedValue);
                            objTransaction.User.BrokerCode = txtBroker.Text;
                            objTransaction.User.SubBrokerCode = txtSubBroker.Text;
                            objTransaction.User.PAN = txtPanNo.Text.ToUpper();
                            objTransaction.User.CustodianCode = ddlIPOCustodianCode.SelectedIndex > 0 ? ddlIPOCustodianCode.SelectedValue : string.Empty;
                            objTransaction.User.Address1 = txtAddress.Text;
                            objTransaction.User.ODINUser = false;
                            // As in new mode, DPSearchUC.DP must contain a '-' or the Substring
                            // call throws.
                            objTransaction.User.DPId = DPSearchUC.DP.Substring(0, DPSearchUC.DP.IndexOf('-'));
                            objTransaction.User.DPIdName = DPSearchUC.DP.Substring(DPSearchUC.DP.IndexOf('-') + 1);
                            objTransaction.User.BeneficiaryId = txtBeneficiaryId.Text;
                            objTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                            // The typed application number is also copied into hdnApplicationNo,
                            // because ApplicationNo is reassigned from that hidden field after
                            // this if/else.
                            hdnApplicationNo.Value = txtApplicationNo.Text;
                            objTransaction.ManualClient = true;
                            objTransaction.ExternalApplication = true;
                        }
                        else
                        {
                            // The registered client's details are reloaded for the revision using
                            // the ids chosen above. The form's beneficiary selection then
                            // overrides the DP id and beneficiary id, using the same
                            // eight-character and "IN" rules as new mode.
                            objTransaction.User.GetRegisteredClientDetails(u1, g1, SessionManager.GetLoggedinUser.UserInfo.OMConString, SessionManager.GetLoggedinUser.UserInfo.PGWDBConString, string.Empty);
                            string cCsdBeneficiaryId = ddlBeneficiaryId.SelectedItem.Value;
                            objTransaction.User.DPId = cCsdBeneficiaryId.Substring(0, 8);
                            // In revision mode, UCC and Exchange are set only on this
                            // registered-client path. The walk-in path above does not assign them.
                            if (hdOfferType.Value == ((int)OfferType.OpenOffer).ToString())
                            {
                                objTransaction.User.UCC = lblUCC.Text;
                            }
                            else
                            {
                                objTransaction.User.UCC = "";
                            }
                            if ((hdOfferType.Value == ((int)OfferType.OpenOffer).ToString()))
                            {

                                objTransaction.Exchange = Convert.ToInt32(ddlExchange.SelectedValue);
                            }
                            else
                            {
                                objTransaction.Exchange = 0;
                            }

                            if (cCsdBeneficiaryId.StartsWith("IN"))
                            {
                                objTransaction.User.BeneficiaryId = cCsdBeneficiaryId.Substring(8);
                            }
                            else
                            {
                                objTransaction.User.BeneficiaryId = cCsdBeneficiaryId;
                            }
                            objTransaction.User.IPOCategoryCode = Convert.ToInt32(ddlIPOCategory.SelectedItem.Value);
                            objTransaction.User.ClientType = ddlClientType.SelectedItem.Value;
                            if (chkExternalApp.Checked)
                            {
                                objTransaction.ApplicationNo = Convert.ToInt64(txtApplicationNo.Text);
                                objTransaction.ExternalApplication = true;
                            }
                            else
                            {
                                objTransaction.ExternalApplication = false;
                            }
                            
                        }
                        objTransaction.IPOCode = hdnIPOCode.Value;
                        // Whatever the branches above set, ApplicationNo ends up as the value in
                        // hdnApplicationNo, which must hold a number. For a registered client with
                        // chkExternalApp ticked, this replaces the typed number assigned just
                        // above.
                        objTransaction.ApplicationNo = Convert.ToInt64(hdnApplicationNo.Value);
                        objTransaction.BidMode = (int)BidModeValue.Revision;
                        objTransaction.BidType = Convert.ToInt32(rblBidType.SelectedValue);
                        // The three bid rows are rebuilt from the form as in new mode, with the
                        // same ×100 scaling and the same BestBid numbering.
                        int Bids = (int)BidNumber.First;

                        // BestBidAmount again comes from hdnMaxBidValue times 100, and each row's
                        // amount is compared with it by exact equality.
                        objTransaction.BestBidAmount = Convert.ToDouble(hdnMaxBidValue.Value) * 100;
                        objTransaction.Quantity1 = Convert.ToInt64(txtQuantity1.Text);
                        objTransaction.Price1 = Convert.ToDouble(txtPrice1.Text) * 100;
                        blnAmt1 = Convert.ToDouble(txtAmt1.Text) * 100;

                        string strDiscount1;
                        // The revision's discount chain has no case for category "99", so that
                        // category keeps Discount1 at its initial 0.
                        if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Retail).ToString())
                        {
                            if (lblDiscountRetail.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountRetail.Text;
                            }
                            if (hdnRetDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(strDiscount1);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.QIB).ToString())
                        {
                            if (lblDiscountQIB.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountQIB.Text;
                            }
                            if (hdnQIBDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(lblDiscountQIB.Text);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.NIB).ToString())
                        {
                            if (lblDiscountNIB.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountNIB.Text;
                            }
                            if (hdnNIBDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(lblDiscountNIB.Text);
                            }
                        }
                        else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Employee).ToString())
                        {
                            if (lblDiscountEMP.Text.Contains("%"))
                            {
                                strDiscount1 = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                            }
                            else
                            {
                                strDiscount1 = lblDiscountEMP.Text;
                            }
                            if (hdnEMPDiscountFlag.Value == "1")
                            {
                                Discount1 = Convert.ToDouble(txtPrice1.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                            }
                            else
                            {
                                Discount1 = Convert.ToSingle(lblDiscountEMP.Text);
                            }
                        }
                        objTransaction.Discount1 = Discount1;

                        // Here the first row's BestBid test comes after its discount, the reverse
                        // of new mode. The order does not change the result because the two steps
                        // share no values.
                        if (objTransaction.BestBidAmount == blnAmt1)
                        {
                            objTransaction.BestBid = Bids;
                            blnAmtBest = blnAmt1;
                        }
                        objTransaction.PayableAmt1 = Convert.ToDouble(txtPayableAmt1.Text);
                        if (txtPrice2.Text != "" && txtQty2.Text != "")
                        {
                            ++Bids;
                            objTransaction.Quantity2 = Convert.ToInt64(txtQuantity2.Text);
                            objTransaction.Price2 = Convert.ToDouble(txtPrice2.Text) * 100;
                            blnAmt2 = Convert.ToDouble(txtAmt2.Text) * 100;

                            if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Retail).ToString())
                            {
                                if (lblDiscountRetail.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountRetail.Text;
                                }
                                if (hdnRetDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(strDiscount1);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.QIB).ToString())
                            {
                                if (lblDiscountQIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountQIB.Text;
                                }
                                if (hdnQIBDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(lblDiscountQIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.NIB).ToString())
                            {
                                if (lblDiscountNIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountNIB.Text;
                                }
                                if (hdnNIBDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(lblDiscountNIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Employee).ToString())
                            {
                                if (lblDiscountEMP.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountEMP.Text;
                                }
                                if (hdnEMPDiscountFlag.Value == "1")
                                {
                                    Discount2 = Convert.ToDouble(txtPrice2.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount2 = Convert.ToSingle(lblDiscountEMP.Text);
                                }
                            }
                            objTransaction.Discount2 = Discount2;

                            if (objTransaction.BestBidAmount == blnAmt2)
                            {
                                objTransaction.BestBid = Bids;
                                blnAmtBest = blnAmt2;
                            }
                            objTransaction.PayableAmt2 = Convert.ToDouble(txtPayableAmt2.Text);
                        }
                        if (txtPrice3.Text != "" && txtQty3.Text != "")
                        {
                            ++Bids;
                            objTransaction.Quantity3 = Convert.ToInt64(txtQuantity3.Text);
                            objTransaction.Price3 = Convert.ToDouble(txtPrice3.Text) * 100;
                            blnAmt3 = Convert.ToDouble(txtAmt3.Text) * 100;
                            if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Retail).ToString())
                            {
                                if (lblDiscountRetail.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountRetail.Text.Remove(lblDiscountRetail.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountRetail.Text;
                                }
                                if (hdnRetDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(strDiscount1);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.QIB).ToString())
                            {
                                if (lblDiscountQIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountQIB.Text.Remove(lblDiscountQIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountQIB.Text;
                                }
                                if (hdnQIBDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(lblDiscountQIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.NIB).ToString())
                            {
                                if (lblDiscountNIB.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountNIB.Text.Remove(lblDiscountNIB.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountNIB.Text;
                                }
                                if (hdnNIBDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(lblDiscountNIB.Text);
                                }
                            }
                            else if (ddlIPOCategory.SelectedItem.Value == ((int)IPOCategory.Employee).ToString())
                            {
                                if (lblDiscountEMP.Text.Contains("%"))
                                {
                                    strDiscount1 = lblDiscountEMP.Text.Remove(lblDiscountEMP.Text.Length - 1, 1);
                                }
                                else
                                {
                                    strDiscount1 = lblDiscountEMP.Text;
                                }
                                if (hdnEMPDiscountFlag.Value == "1")
                                {
                                    Discount3 = Convert.ToDouble(txtPrice3.Text) * ((Convert.ToSingle(strDiscount1)) / 100);
                                }
                                else
                                {
                                    Discount3 = Convert.ToSingle(lblDiscountEMP.Text);
                                }
                            }
                            objTransaction.Discount3 = Discount3;

                            if (objTransaction.BestBidAmount == blnAmt3)
                            {
                                objTransaction.BestBid = Bids;
                                blnAmtBest = blnAmt3;
                            }
                            objTransaction.PayableAmt3 = Convert.ToDouble(txtPayableAmt3.Text);
                        }
                        double blnPriceMax;
                        blnPriceMax = (objTransaction.Price1 > objTransaction.Price2) ? (objTransaction.Price1 > objTransaction.Price3) ? objTransaction.Price1 : objTransaction.Price3 : (objTransaction.Price2 > objTransaction.Price3) ? objTransaction.Price2 : objTransaction.Price3;

                        // These pair tests compare the later row's amount with blnAmtBest rather
                        // than the first row's amount. The two amounts are already required to be
                        // equal, so the outcome matches new mode.
                        if ((blnAmt1 == blnAmt2) && (blnAmt2 == blnAmtBest) && (objTransaction.Price1 > objTransaction.Price2))
                        {
                            objTransaction.BestBid = 1;
                        }
                        if ((blnAmt1 == blnAmt3) && (blnAmt3 == blnAmtBest) && (objTransaction.Price1 > objTransaction.Price3))
                        {
                            objTransaction.BestBid = 1;
                        }
                        if ((blnAmt2 == blnAmt3) && (blnAmt3 == blnAmtBest) && (objTransaction.Price2 > objTransaction.Price3))
                        {
                            objTransaction.BestBid = 2;
                        }

                        if (blnAmt1 == blnAmt2 && blnAmt1 == blnAmt3)
                        {
                            if (objTransaction.Price1 == blnPriceMax)
                                objTransaction.BestBid = 1;
                            else if (objTransaction.Price2 == blnPriceMax)
                                objTransaction.BestBid = 2;
                            else if (objTransaction.Price3 == blnPriceMax)
                                objTransaction.BestBid = 3;
                        }


                       
                        objTransaction.TotalBids = (short)Bids;
                        objTransaction.PaymentMode = Convert.ToInt32(rblPaymentMode.SelectedValue);
                        // Revision compares the payment mode with PaymentModeValue.Cheque
                        // directly, rather than with the literal 2 used in new mode.
                        if (objTransaction.PaymentMode == (int)PaymentModeValue.Cheque)
                        {
                            objTransaction.ChequeNo = txtChequeNo.Text;
                            objTransaction.MICRCode = txtMICRNo.Text;
                            if ((ddlBank.SelectedValue != "-1"))
                            {
                                objTransaction.ChequeBranch = ddlBank.SelectedValue;
                            }
                            string strChequeDt = txtChequeDate.Text;
                            strChequeDt = FT.IPOBL.IPOCommonMethods.ConvertToNormalDate(strChequeDt);
                            DateTime cChequeDate = Convert.ToDateTime(strChequeDt);
                            objTransaction.ChequeDate = cChequeDate;
                        }
                        else if (objTransaction.PaymentMode == (int)PaymentModeValue.ASBA)
                        {
                            objTransaction.PaymentMode = (int)PaymentModeValue.ASBA;
                            objTransaction.ASBALocationCode = ddlASBALocation.SelectedValue;
                            objTransaction.ASBALocationName = ddlASBALocation.SelectedItem.Text;
                            objTransaction.ASBABankCode = ddlASBABank.SelectedValue;
                            objTransaction.ASBABankName = ddlASBABank.SelectedItem.Text;

                            objTransaction.ASBABranchName = txtASBABranchName.Text;
                            objTransaction.ASBAAccountNo = txtASBAAccountNo.Text;
                        }
                        else
                        {
                            // Any mode other than cheque or ASBA records the gateway reference
                            // from hdnPGRefNo. The same hidden field is also stored as
                            // PreviousPGRefNo below.
                            objTransaction.PGReferenceNo = hdnPGRefNo.Value;

                        }

                        objTransaction.BidEnteredByClientId = SessionManager.GetLoggedinUser.UserId;
                        objTransaction.BidEnteredByGroupId = SessionManager.GetLoggedinUser.GroupId;
                        if (GenericConfigManager.IsAdminUser)
                        {
                            if (chkWalkinClient.Checked)
                            {
                                objTransaction.User.ODINUser = false;
                            }
                        }
                        // The margin is calculated again for the revision before the margin and
                        // payable labels are read and scaled by 100.
                        CalculateMarginAmount();
                        objTransaction.MarginAmount = Convert.ToDouble(lblMarginPay.Text) * 100;
                        objTransaction.PayableAmount = Convert.ToDouble(lblPayableAmt.Text) * 100;
                        objTransaction.BidAmount = Convert.ToDouble(lblMarginPay.Text) * 100;
                        // The previous payment mode, gateway reference and margin come from hidden
                        // fields. The previous margin is scaled by 100 like the current one, and a
                        // non-numeric hdnPrevPayMode or hdnPrevMgnPay throws into the catch block.
                        objTransaction.PreviousPaymentMode = Convert.ToInt32(hdnPrevPayMode.Value);
                        objTransaction.PreviousPGRefNo = hdnPGRefNo.Value;
                        objTransaction.PreviousMarginAmt = Convert.ToDouble(hdnPrevMgnPay.Value) * 100;
                        objTransaction.BidStatus = hdBidStatus.Value;
                       
                        hdnConfirm.Value = "true";
                        // As in new mode, the revised transaction replaces any object already
                        // stored under BidConfirmTrans, and this happens before the duplicate-PAN
                        // check.
                        Session["BidConfirmTrans"] = objTransaction;
                        string offType2 = Request.QueryString["OfferType"].ToString().Trim();
                        if (chkWalkinClient.Checked)
                        {
                            FT.IPOBL.IPOTransaction objIPOBidTransTemp = new FT.IPOBL.IPOTransaction();
                            FT.GenericBL.GenericResponse objResponseTemp = new FT.GenericBL.GenericResponse();
                            // The revision repeats the walk-in duplicate-PAN check with the same
                            // key of IPO code, PAN and typed application number; a match shows the
                            // popup instead of redirecting.
                            objResponseTemp = objIPOBidTransTemp.GetDuplicatePANDetails(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString, objTransaction.IPOCode, txtPanNo.Text.ToUpper(), txtApplicationNo.Text);
                            if (objResponseTemp.ResponseStatus)
                            {
                                if (objResponseTemp.ResponseDataset.Tables[0].Rows.Count > 0)
                                {
                                    lblDuplicatePANMessage.Text = "Bid has already placed in this offer using the same PAN number " + txtPanNo.Text.ToUpper() + ".Do you want to continue?";
                                    mpeDuplicatePAN.Show();

                                }
                                else
                                {
                                    Response.Redirect("frmBidTransactionSummary.aspx?Revision=" + hdRevision.Value + "&OfferType=" + offType2, false);
                                }
                            }
                            else
                            {
                                SetErrorMessage(objResponseTemp);
                            }

                        }
                        else
                        {
                            Response.Redirect("frmBidTransactionSummary.aspx?Revision=" + hdRevision.Value + "&OfferType=" + offType2, false);
                        }
                    }
                    #endregion
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception inside the try block, including parse failures on form and hidden
            // fields, is logged under the page name frmBidTransaction.aspx and the method name
            // btnBid_Click, passing GenericConfigManager.EXCEPTION_STACKTRACE_STATUS. It is not
            // rethrown, and this handler shows no message for it.
            FT.GenericBL.ErrorLog.WriteLog("frmBidTransaction.aspx", "btnBid_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion


}
