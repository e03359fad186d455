using System;
using System.Web.UI;
using System.Web.UI.WebControls;

// The depository participant of a walk-in client, entered as "DPID-DPName".
public partial class UserControls_DPSearchUC : UserControl
{
    protected TextBox txtDP;

    public string DP { get { return txtDP.Text; } set { txtDP.Text = value; } }
    public bool Enabled { set { txtDP.Enabled = value; } }

    public override void Focus() { txtDP.Focus(); }
}
