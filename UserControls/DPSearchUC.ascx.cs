using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserControls_DPSearchUC : UserControl
{
    public string DP { get; set; }
    public bool Enabled { set { } }
}
