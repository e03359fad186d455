using System;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserControls_ClientIdUC : UserControl
{
    protected TextBox txtClientId;
    protected Label lblClientId;
    protected DropDownList ddlGroupId;

    public string ClientId { get; set; }
    public string GroupId { get; set; }
    public bool Enabled { set { } }
    public bool Hide { set { } }
    public string TextFocus { set { } }
    public TextBox ClientIdControl { get { return txtClientId; } }
    public Label ClientIdCaption { get { return lblClientId; } }
    public DropDownList GroupIdControl { get { return ddlGroupId; } }

    public void BindGroupId() { throw new NotImplementedException(); }
    public bool ValidateClientId(string clientId, string groupId) { throw new NotImplementedException(); }
    public bool ValidateClientIdInactive(string clientId, string groupId) { throw new NotImplementedException(); }
    public bool ValidateProductAllowed(string clientId, string groupId, int productType) { throw new NotImplementedException(); }
    public bool ValidateUCC(string clientId, string groupId) { throw new NotImplementedException(); }
}
