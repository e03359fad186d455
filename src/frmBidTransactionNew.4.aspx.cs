/*
 * Server-side checks for an IPO bid entry form. Two methods read the page's controls and the limit
 * values shown in labels. For each failed rule they append an HTML list item to a message string
 * passed by reference, and they return false if any rule fails. ValidateBidDetails checks up to
 * three quantity/price legs against the selected category, lot sizes, price band, tick size and
 * payable-amount limits. ValidatePaymentDetails checks the fields that the chosen payment mode
 * requires. Neither method clears the incoming string, so the caller can run both in turn and
 * collect every message in one string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using FT.GenericBL;
using FT.TradingBL;
using FinTP;

public partial class IPO_frmBidTransactionNew : FT.BasePage, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Runs in stages, and each stage runs only while blnRetVal is still true. The stages are the
    /// category/bid-type rule, then the field validators, then lot and max-quantity rules, then
    /// price band, tick and payable-amount rules. Within a stage every rule is tested and every
    /// failure is appended, so one call can report several problems from the same stage but none
    /// from later stages.
    /// </summary>
    private bool ValidateBidDetails(ref string strErrorMsg)
    {
        // Starts true and is only ever set to false, so a single failing rule anywhere decides the
        // result.
        bool blnRetVal = true;
        // When true, the floor-price checks on all three prices are skipped. The cap and tick
        // checks still apply, and the tick check is skipped anyway for a zero price.
        bool blnAllowZero = false;
        try
        {
            //Validations for Cut-off only for Retail/EMP Client
            if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.NIB).ToString() || ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.QIB).ToString())
            {
                // For the NIB and QIB categories, bid type "2" is rejected. This failure stops
                // every later check through the gate below, so the user sees only this message.
                if (rblBidType.SelectedValue == "2")
                {
                    blnRetVal = false;
                    // Each message starts with "<br/><li>", so the caller can show the gathered
                    // text as HTML list items.
                    strErrorMsg = strErrorMsg + "<br/><li>Cut-Off is allowed only for Retail/EMP client";
                }
            }
            // This runs for every category, including the ones rejected above.
            if (rblBidType.SelectedValue == "3")
            {
                blnAllowZero = true;
            }
            // Gate for all remaining checks. It is reached with false only when the
            // category/bid-type rule failed.
            if (blnRetVal == true)
            {
                //Field Validation
                if (!rfvQty1.IsValid || !rfvPrice1.IsValid)
                {
                    // Only the first leg's quantity and price pass through these validators. A
                    // failure here appends no text, so the method can return false with the
                    // message unchanged.
                    blnRetVal = false;
                }
                if (blnRetVal == true)
                {
                    // The six validators are tested one by one without messages. Parsing of the
                    // text boxes below starts only when all of them report valid.
                    if (!revQty1.IsValid)
                    {
                        blnRetVal = false;
                    }
                    if (!revQty2.IsValid)
                    {
                        blnRetVal = false;
                    }
                    if (!revQty3.IsValid)
                    {
                        blnRetVal = false;
                    }
                    if (!revPrice1.IsValid)
                    {
                        blnRetVal = false;
                    }
                    if (!revPrice2.IsValid)
                    {
                        blnRetVal = false;
                    }
                    if (!revPrice3.IsValid)
                    {
                        blnRetVal = false;
                    }
                }
                if (blnRetVal == true)
                {
                    //Validate With Min Lot
                    int intMinLot = Convert.ToInt32(lblMinLot.Text);
                    // The limits come from label text. An empty or non-numeric label makes Convert
                    // throw, and the catch then returns false with no message added.
                    int intMaxBidQtyRetail = Convert.ToInt32(lblMaxBidQtyRetail.Text);
                    int intMaxBidQtyNIB = Convert.ToInt32(lblMaxBidQtyNIB.Text);
                    int intMaxBidQtyQIB = Convert.ToInt32(lblMaxBidQtyQIB.Text);
                    int intMaxBidQtyEMP = Convert.ToInt32(lblMaxBidQtyEMP.Text);
                    // Zero stands for "not entered". The later rules skip lot, max-quantity and
                    // price checks for a leg whose quantity stays 0.
                    int intQty1 = 0;
                    int intQty2 = 0;
                    int intQty3 = 0;
                    double dblPrice1 = 0;
                    double dblPrice2 = 0;
                    double dblPrice3 = 0;

                    // An empty box leaves the value at 0 instead of letting Convert throw on an
                    // empty string.
                    if (txtQty1.Text != string.Empty)
                    {
                        intQty1 = Convert.ToInt32(txtQty1.Text);
                    }
                    if (txtQty2.Text != string.Empty)
                    {
                        intQty2 = Convert.ToInt32(txtQty2.Text);
                    }
                    if (txtQty3.Text != string.Empty)
                    {
                        intQty3 = Convert.ToInt32(txtQty3.Text);
                    }
                    if (txtPrice1.Text != string.Empty)
                    {
                        dblPrice1 = Convert.ToDouble(txtPrice1.Text);
                    }
                    if (txtPrice2.Text != string.Empty)
                    {
                        dblPrice2 = Convert.ToDouble(txtPrice2.Text);
                    }
                    if (txtPrice3.Text != string.Empty)
                    {
                        dblPrice3 = Convert.ToDouble(txtPrice3.Text);
                    }
                    //Order Validation with Min Lot
                    if ((intQty1 > 0 && intQty1 < intMinLot) || (intQty2 > 0 && intQty2 < intMinLot) || (intQty3 > 0 && intQty3 < intMinLot))
                    {
                        // Only non-zero quantities are compared with the min lot. With a min lot
                        // of 50, qty1 30 fails, while qty2 0 and qty3 100 pass. If several legs
                        // fail, a single message is still added.
                        blnRetVal = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Min Lot for Bid is " + intMinLot;
                    }
                    if (intQty1 > 99999999999L)
                    {
                        blnRetVal = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Order Qty1 should be less than or equal to 99999999999";
                    }
                    //Validation with Max Qty only for client
                    if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.Retail).ToString())
                    {
                        // A limit of zero or less turns the cap off. With a Retail max of 200,
                        // qty1 250 fails and 200 passes, and with a max of 0 any quantity passes.
                        // Categories outside these four, such as "99", get no max-quantity check.
                        if (intQty1 > intMaxBidQtyRetail && intMaxBidQtyRetail > 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Qty1(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyRetail;
                        }
                    }
                    else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.NIB).ToString())
                    {
                        if (intQty1 > intMaxBidQtyNIB && intMaxBidQtyNIB > 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Qty1(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyNIB;
                        }
                    }
                    else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.QIB).ToString())
                    {
                        if (intQty1 > intMaxBidQtyQIB && intMaxBidQtyQIB > 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Qty1(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyQIB;
                        }
                    }
                    else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.EMP).ToString())
                    {
                        if (intQty1 > intMaxBidQtyEMP && intMaxBidQtyEMP > 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Qty1(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyEMP;
                        }
                    }
                    // A price without a quantity is an error. The opposite case, a quantity
                    // without a price, is caught only in the next stage at the Price2 check.
                    if(intQty2 == 0 && dblPrice2 > 0)
                    {
                        blnRetVal = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Please enter data for Qty2";
                    }
                    // Leg 2 gets the same per-category max check as leg 1, but only when a
                    // quantity was entered.
                    if (intQty2 > 0)
                    {
                        if(intQty2 > 99999999999L)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Order Qty2 should be less than or equal to 99999999999";
                        }
                        if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.Retail).ToString())
                        {
                            if (intQty2 > intMaxBidQtyRetail && intMaxBidQtyRetail > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty2(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyRetail;
                            }
                        }
                        else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.NIB).ToString())
                        {
                            if (intQty2 > intMaxBidQtyNIB && intMaxBidQtyNIB > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty2(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyNIB;
                            }
                        }
                        else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.QIB).ToString())
                        {
                            if (intQty2 > intMaxBidQtyQIB && intMaxBidQtyQIB > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty2(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyQIB;
                            }
                        }
                        else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.EMP).ToString())
                        {
                            if (intQty2 > intMaxBidQtyEMP && intMaxBidQtyEMP > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty2(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyEMP;
                            }
                        }
                    }
                    // Same rule as leg 2: a price entered for leg 3 needs a quantity.
                    if (intQty3 == 0 && dblPrice3 > 0)
                    {
                        blnRetVal = false;
                        strErrorMsg = strErrorMsg + "<br/><li>Please enter data for Qty3";
                    }
                    // Leg 3 gets the same per-category max check as the other legs, only when a
                    // quantity was entered.
                    if (intQty3 > 0)
                    {
                        if (intQty3 > 99999999999L)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Order Qty3 should be less than or equal to 99999999999";
                        }
                        if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.Retail).ToString())
                        {
                            if (intQty3 > intMaxBidQtyRetail && intMaxBidQtyRetail > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty3(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyRetail;
                            }
                        }
                        else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.NIB).ToString())
                        {
                            if (intQty3 > intMaxBidQtyNIB && intMaxBidQtyNIB > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty3(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyNIB;
                            }
                        }
                        else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.QIB).ToString())
                        {
                            if (intQty3 > intMaxBidQtyQIB && intMaxBidQtyQIB > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty3(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyQIB;
                            }
                        }
                        else if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.EMP).ToString())
                        {
                            if (intQty3 > intMaxBidQtyEMP && intMaxBidQtyEMP > 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Qty3(Lot) should be less than or equal to the Max Qty(Lot) " + intMaxBidQtyEMP;
                            }
                        }
                    }
                    // Price and amount rules run only after every quantity rule has passed, so
                    // quantity errors and price errors are never reported together.
                    if (blnRetVal == true)
                    {
                        //Validate With Mkt Lot
                        double dblMktLot = Convert.ToInt32(lblMktLot.Text);
                        // Every label read in this stage must hold a number. Otherwise Convert
                        // throws and the catch returns false without a message.
                        double dblMaxBidAmtRetail = Convert.ToDouble(lblMaxBidAmtRetail.Text);
                        double dblMaxBidAmtEMP = Convert.ToDouble(lblMaxBidAmtEMP.Text);
                        double dblMaxBidAmtNonCust = Convert.ToDouble(lblMaxBidAmtNonCust.Text);
                        double dblMinAmtNIB = Convert.ToDouble(lblMinAmtNIB.Text);
                        double dblMinAmtQIB = Convert.ToDouble(lblMinAmtQIB.Text);


                        // The floor and cap set the allowed price band, and the tick size is the
                        // step that each entered price must match.
                        double dblFloorPrice = Convert.ToDouble(lblFloorPrice.Text);
                        double dblCapPrice = Convert.ToDouble(lblCapPrice.Text);
                        double dblTickSize = Convert.ToDouble(lblTickSize.Text);
                        //Price Validation
                        if (dblPrice1 < dblFloorPrice && blnAllowZero==false)//Not Allowed for Cut-off
                        {
                            // Price1 is always checked, unlike prices 2 and 3. With a floor of
                            // 100, a blank price1 (0) fails here unless blnAllowZero is set, and
                            // in that case 0 passes because the tick check below skips a zero
                            // price.
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Price 1(Rs.) Per share should be greater than or equal to " + dblFloorPrice;
                        }
                        // The cap applies whatever the bid type, so skipping the floor never lifts
                        // the upper bound.
                        if (dblPrice1 > dblCapPrice)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li>Price 1(Rs.) Per share should be less than or equal to " + dblCapPrice;
                        }
                        // Both sides are scaled by 100 before the remainder is taken, so the rule
                        // is checked in hundredths: price 101.50 with tick 0.50 gives 10150 % 50 =
                        // 0 and passes, while 101.25 gives 10125 % 50 = 25 and fails. The sums are
                        // in decimal, so a tick such as 0.05 leaves no binary rounding remainder. A
                        // zero price skips this check.
                        if (dblPrice1 > 0 && (((decimal)dblPrice1 * 100) % ((decimal)dblTickSize * 100)) != 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li> Price 1(Rs.) should be in mulitiples of Tick size " + dblTickSize;
                        }
                        // Leg 2 prices are checked only when qty2 was entered. A quantity with a
                        // zero or blank price is rejected, and an entered price then goes through
                        // the same floor, cap and tick rules as price 1.
                        if (intQty2 > 0 && dblPrice2 == 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li> Please enter data for Price2";

                        }
                        else if (intQty2 > 0 && dblPrice2 > 0)
                        {
                            // The floor check is skipped on the same blnAllowZero condition as for
                            // price 1.
                            if (dblPrice2 < dblFloorPrice && blnAllowZero == false)//Not Allowed for Cut-off
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Price 2(Rs.) Per share should be greater than or equal to " + dblFloorPrice;
                            }
                            // The cap check applies whatever the bid type, as it does for price 1.
                            if (dblPrice2 > dblCapPrice)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Price 2(Rs.) Per share should be less than or equal to " + dblCapPrice;
                            }
                            // Uses the same hundredths remainder test as price 1. The leading
                            // dblPrice2 > 0 test always holds inside this branch.
                            if (dblPrice2 > 0 && (((decimal)dblPrice2 * 100) % ((decimal)dblTickSize * 100)) != 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Price 2(Rs.) should be in mulitiples of Tick size " + dblTickSize;
                            }
                        }
                        // Leg 3 follows the leg 2 rules: a quantity needs a price, and the price
                        // must lie in the band and match the tick.
                        if (intQty3 > 0 && dblPrice3 == 0)
                        {
                            blnRetVal = false;
                            strErrorMsg = strErrorMsg + "<br/><li> Please enter data for Price3";

                        }
                        else if (intQty3 > 0 && dblPrice3 > 0)
                        {
                            // The floor check is skipped on the same blnAllowZero condition as the
                            // other prices.
                            if (dblPrice3 < dblFloorPrice && blnAllowZero == false)//Not Allowed for Cut-off
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Price 3(Rs.) Per share should be greater than or equal to " + dblFloorPrice;
                            }
                            // The cap check applies whatever the bid type.
                            if (dblPrice3 > dblCapPrice)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li>Price 3(Rs.) Per share should be less than or equal to " + dblCapPrice;
                            }
                            // Uses the same hundredths remainder test for leg 3.
                            if (dblPrice3 > 0 && (((decimal)dblPrice3 * 100) % ((decimal)dblTickSize * 100)) != 0)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Price 3(Rs.) should be in mulitiples of Tick size " + dblTickSize;
                            }
                        }

                        //Payable Amount Validation
                        double dblPayableAmount = 0;
                        // Payable amounts are read from their text boxes and are not worked out
                        // from quantity and price here. Retail, EMP and "99" are checked against
                        // an upper limit, while NIB and QIB are checked against a lower one. Legs
                        // 2 and 3 are checked only when their quantity was entered. Any other
                        // category value skips this block.
                        if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.Retail).ToString())
                        {
                            // An empty or non-numeric amount box throws here, and the catch turns
                            // that into a false result with no message.
                            dblPayableAmount = Convert.ToDouble(txtPayableAmt1.Text);
                            // Only amounts above the limit fail. With a limit of 200000, an amount
                            // of 200000 passes and 200001 fails.
                            if (dblPayableAmount > dblMaxBidAmtRetail)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Payable Amount1 should be less than " + dblMaxBidAmtRetail;
                            }
                            // The same variable is reused for each leg, and each leg's amount is
                            // read and compared on its own.
                            if (intQty2 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt2.Text);
                                if (dblPayableAmount > dblMaxBidAmtRetail)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount2 should be less than " + dblMaxBidAmtRetail;
                                }
                            }
                            if (intQty3 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt3.Text);
                                if (dblPayableAmount > dblMaxBidAmtRetail)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount3 should be less than " + dblMaxBidAmtRetail;
                                }
                            }

                        }
                        // NIB uses a lower bound: only amounts strictly below the minimum fail.
                        // With a minimum of 200000, an amount of 199999 fails and 200000 passes.
                        if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.NIB).ToString())
                        {
                            dblPayableAmount = Convert.ToDouble(txtPayableAmt1.Text);
                            if (dblPayableAmount < dblMinAmtNIB)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Payable Amount1 should be greater than " + dblMinAmtNIB;
                            }
                            if (intQty2 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt2.Text);
                                if (dblPayableAmount < dblMinAmtNIB)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount2 should be greater than " + dblMinAmtNIB;
                                }
                            }
                            if (intQty3 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt3.Text);
                                if (dblPayableAmount < dblMinAmtNIB)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount3 should be greater than " + dblMinAmtNIB;
                                }
                            }

                        }
                        // QIB follows the NIB pattern, with its own minimum from lblMinAmtQIB.
                        if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.QIB).ToString())
                        {
                            dblPayableAmount = Convert.ToDouble(txtPayableAmt1.Text);
                            if (dblPayableAmount < dblMinAmtQIB)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Payable Amount1 should be greater than " + dblMinAmtQIB;
                            }
                            if (intQty2 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt2.Text);
                                if (dblPayableAmount < dblMinAmtQIB)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount2 should be greater than " + dblMinAmtQIB;
                                }
                            }
                            if (intQty3 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt3.Text);
                                if (dblPayableAmount < dblMinAmtQIB)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount3 should be greater than " + dblMinAmtQIB;
                                }
                            }

                        }
                        // EMP uses an upper bound like Retail, with its own limit.
                        if (ddlIPOCategory.SelectedValue == ((int)Types.IPOCategoryType.EMP).ToString())
                        {
                            dblPayableAmount = Convert.ToDouble(txtPayableAmt1.Text);
                            if (dblPayableAmount > dblMaxBidAmtEMP)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Payable Amount1 should be less than " + dblMaxBidAmtEMP;
                            }
                            if (intQty2 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt2.Text);
                                if (dblPayableAmount > dblMaxBidAmtEMP)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount2 should be less than " + dblMaxBidAmtEMP;
                                }
                            }
                            if (intQty3 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt3.Text);
                                if (dblPayableAmount > dblMaxBidAmtEMP)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount3 should be less than " + dblMaxBidAmtEMP;
                                }
                            }
                        }
                        // Category "99" is matched as a literal string rather than through the
                        // category enum. Its upper limit comes from lblMaxBidAmtNonCust.
                        if (ddlIPOCategory.SelectedValue == "99")
                        {
                            // Only this block checks amounts for "99". The max-quantity checks
                            // above have no branch for it.
                            dblPayableAmount = Convert.ToDouble(txtPayableAmt1.Text);
                            
                            if (dblPayableAmount > dblMaxBidAmtNonCust)
                            {
                                blnRetVal = false;
                                strErrorMsg = strErrorMsg + "<br/><li> Payable Amount1 should be less than " + dblMaxBidAmtNonCust;
                            }
                            if (intQty2 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt2.Text);
                                if (dblPayableAmount > dblMaxBidAmtNonCust)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount2 should be less than " + dblMaxBidAmtNonCust;
                                }
                            }
                            if (intQty3 > 0)
                            {
                                dblPayableAmount = Convert.ToDouble(txtPayableAmt3.Text);
                                if (dblPayableAmount > dblMaxBidAmtNonCust)
                                {
                                    blnRetVal = false;
                                    strErrorMsg = strErrorMsg + "<br/><li> Payable Amount3 should be less than " + dblMaxBidAmtNonCust;
                                }
                            }

                        }
                    }
                }



            }
        }
        catch (Exception ex)
        {
            // Any exception in the try block, including a failed parse of label or text box
            // values, ends here. The method returns false and appends nothing to the message.
            blnRetVal = false;
            // The exception is logged with the page and method name, and it is not rethrown.
            ErrorLog.WriteLog("frmBidTransaction.aspx", "ValidateBidDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        // True only if no stage set the flag to false and no exception occurred.
        return blnRetVal;
    }

    /// <summary>
    /// Only payment mode "2" and the ASBA mode are checked, and any other selected mode returns
    /// true without tests. Failures are appended to the message in the same "&lt;br/&gt;&lt;li&gt;"
    /// form as the bid checks.
    /// </summary>
    private bool ValidatePaymentDetails(ref string strErrorMsg)
    {
        // Starts true and is only set to false, the same pattern as in ValidateBidDetails.
        bool blnRetVal = true;
        try
        {
            //Payment Methodology
            if (rblPaymentMode.SelectedValue == "2")
            {
                // The cheque number is required for every client. The walk-in flag below relaxes
                // only the date and bank.
                if (txtChequeNo.Text == string.Empty)
                {
                    blnRetVal = false;
                    strErrorMsg = strErrorMsg + "<br/><li> Please enter Cheque No";
                }
                // These validators add no text, so a failure here can leave the message unchanged
                // while the result is false.
                if (!revChequeNo.IsValid)
                {
                    blnRetVal = false;
                }
                if (!revMICRNo.IsValid)
                {
                    blnRetVal = false;
                }
                // When the walk-in box is ticked, the cheque date and drawn bank may be left
                // blank.
                if (chkWalkinClient.Checked == false)//not mandatory for Walk-in Client
                {
                    if (txtChequeDate.Text == string.Empty)
                    {
                        blnRetVal = false;
                        strErrorMsg = strErrorMsg + "<br/><li> Please enter Cheque Date";
                    }
                    // "-1" is the value the bank list holds when nothing has been chosen.
                    if (ddlBank.SelectedValue == "-1")
                    {
                        blnRetVal = false;
                        strErrorMsg = strErrorMsg + "<br/><li> Please select cheque drawn bank";
                    }
                }
            }
            else if (rblPaymentMode.SelectedValue == ((int)Types.IPOPaymentMode.ASBA).ToString())
            {
                // The first item of each ASBA list counts as no selection, so index 0 fails.
                if (ddlASBALocation.SelectedIndex == 0)
                {
                    blnRetVal = false;
                    strErrorMsg = strErrorMsg + "<br/><li> Please select ASBA Location";
                }
                if (ddlASBABank.SelectedIndex == 0)
                {
                    blnRetVal = false;
                    strErrorMsg = strErrorMsg + "<br/><li>  Please enter ASBA Bank";
                }
               
                // The branch name is optional and is checked only when something was typed.
                if (txtASBABranchName.Text != "" && !GenericMethods.IsAlphaAndNumericForBankBranchName(txtASBABranchName.Text, true))
                {
                    blnRetVal = false;
                    strErrorMsg = strErrorMsg + "<br/><li>Branch Name contains invalid characters";
                }
                // The account number is optional in the same way: an empty box passes and only
                // typed text is checked.
                if (txtASBAAccountNo.Text != "" && !GenericMethods.IsValidBankAccountNo(txtASBAAccountNo.Text))
                {
                    blnRetVal = false;
                    strErrorMsg = strErrorMsg + "<br/><li>Account Number contains invalid characters";
                }
            }

        }
        catch (Exception ex)
        {
            // An exception gives false with no message appended, and it is logged without being
            // rethrown.
            blnRetVal = false;
            ErrorLog.WriteLog("frmBidTransaction.aspx", "ValidateUserDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        // True when the mode needs no checks or when every check for the chosen mode passed.
        return blnRetVal;
    }
}
