using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{
    /// <summary>
    /// Shows the payment section of the selected payment mode and hides the others: 1 the payment
    /// gateway link and the available amount, 2 the cheque rows (back office only), 3 the ASBA
    /// rows. With no mode selected every section is hidden. PaymentModeChanged() in the page script
    /// does the same in the browser.
    /// </summary>
    private void EnableDisablePaymentFields()
    {
        string strMode = rblPaymentMode.SelectedValue;
        bool bAdmin = GenericConfigManager.IsAdminUser;

        // Cheques are taken by the back office only.
        if (!bAdmin)
            rblPaymentMode.Items[1].Enabled = false;
        trMICR.Visible = bAdmin;
        trDrawnOnBank.Visible = bAdmin;

        ShowPaymentPart(tdAvailAmtIPO.Style, strMode == "1");
        ShowPaymentPart(tdLblAvailAmt.Style, strMode == "1");
        ShowPaymentPart(lnkPG.Style, strMode == "1");
        ShowPaymentPart(trMICR.Style, strMode == "2");
        ShowPaymentPart(trDrawnOnBank.Style, strMode == "2");
        ShowPaymentPart(trASBAline1.Style, strMode == "3");
        ShowPaymentPart(trASBAline2.Style, strMode == "3");
    }

    /// <summary>
    /// Mono's RadioButtonList renders a disabled item (the cheque mode of a client) as enabled:
    /// the disabled payment modes are marked disabled in the markup here, and so are the bid types
    /// that the selected category does not allow (BindCategryDetails), which change with it.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        foreach (ListItem item in rblPaymentMode.Items)
            if (!item.Enabled)
                item.Attributes["disabled"] = "disabled";
        foreach (ListItem item in rblBidType.Items)
            if (item.Enabled)
                item.Attributes.Remove("disabled");
            else
                item.Attributes["disabled"] = "disabled";
        MarkDisabledLists(this);
    }

    /// <summary>
    /// Mono renders a DropDownList with Enabled false with the aspNetDisabled class only, so the
    /// browser lets it be changed and posts it (the category, client type and beneficiary that
    /// DisableAllFields locks on a saved bid): the disabled attribute is written here.
    /// </summary>
    private static void MarkDisabledLists(Control parent)
    {
        foreach (Control control in parent.Controls)
        {
            DropDownList list = control as DropDownList;
            if (list != null && list.Enabled)
                list.Attributes.Remove("disabled");
            else if (list != null)
                list.Attributes["disabled"] = "disabled";
            MarkDisabledLists(control);
        }
    }

    private static void ShowPaymentPart(CssStyleCollection style, bool bShow)
    {
        if (bShow)
            style.Remove("display");
        else
            style["display"] = "none";
    }

    /// <summary>
    /// Fills the ASBA bank list from tblASBABanks, after a "Select" item with value -1.
    /// </summary>
    private void BindASBABank()
    {
        try
        {
            ddlASBABank.DataSource = DataAccess.GetTable(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
                "SELECT sBankId, sBankName FROM tblASBABanks ORDER BY sBankName");
            ddlASBABank.DataTextField = "sBankName";
            ddlASBABank.DataValueField = "sBankId";
            ddlASBABank.DataBind();
            ddlASBABank.Items.Insert(0, new ListItem("Select", "-1"));
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "BindASBABank", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Reloads the ASBA locations of the selected bank: text the location name, value its code,
    /// after a "Select" item with value -1. Also called directly with null arguments.
    /// </summary>
    protected void ddlASBABank_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            ddlASBALocation.Items.Clear();
            ddlASBALocation.DataSource = DataAccess.GetTable(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
                "SELECT sLocationCode, sLocationName FROM tblASBALocations WHERE sBankId = @p0 ORDER BY sLocationName", ddlASBABank.SelectedValue);
            ddlASBALocation.DataTextField = "sLocationName";
            ddlASBALocation.DataValueField = "sLocationCode";
            ddlASBALocation.DataBind();
            ddlASBALocation.Items.Insert(0, new ListItem("Select", "-1"));
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmBidTransaction.aspx", "ddlASBABank_SelectedIndexChanged", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// For an offer for sale, the client type (by name) needs a code for the selected exchange in
    /// tblClientTypes: sNSECode for NSE, sBSEOFSCode for BSE. False when that code is missing;
    /// true for every other offer type or exchange.
    /// </summary>
    private bool ValidateClientType(string clientTypeName)
    {
        if (hdOfferType.Value != ((int)IPOOfferType.OFS).ToString())
            return true;

        string strColumn;
        if (ddlExchange.SelectedValue == "1")
            strColumn = "sNSECode";
        else if (ddlExchange.SelectedValue == "3")
            strColumn = "sBSEOFSCode";
        else
            return true;

        DataTable dtClientType = DataAccess.GetTable(FT.SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
            "SELECT " + strColumn + " FROM tblClientTypes WHERE sClientTypeName = @p0", clientTypeName);
        return dtClientType.Rows.Count > 0 && Convert.ToString(dtClientType.Rows[0][0]).Trim() != string.Empty;
    }
}
