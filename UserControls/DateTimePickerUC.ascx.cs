using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class DateTimePickerUC : UserControl
{
    public string Text { get; set; }
    public string Enabled { set { } }
    public string TodayDate { set { } }
}
