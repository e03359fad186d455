using System;
using System.Data;
using System.Web.UI.WebControls;
using FT.GenericBL;

public partial class IPO_frmBidTransactionNew : FT.BasePage
{
    private void EnableDisablePaymentFields() { }

    private void BindASBABank() { }

    protected void ddlASBABank_SelectedIndexChanged(object sender, EventArgs e) { }

    private bool ValidateClientType(string clientTypeName) { return true; }
}
