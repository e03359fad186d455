using System;
using System.Web.UI;
using System.Web.UI.WebControls;

// A date entered as "dd-MM-yyyy".
public partial class DateTimePickerUC : UserControl
{
    protected TextBox txtDate;

    public string Text { get { return txtDate.Text; } set { txtDate.Text = value; } }
    // "N" disables the date box; any other value enables it.
    public string Enabled { set { txtDate.Enabled = value != "N"; } }
    // "Y" fills in today's date.
    public string TodayDate { set { if (value == "Y") txtDate.Text = DateTime.Today.ToString("dd-MM-yyyy"); } }
}
