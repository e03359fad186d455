/*
 * A user control for entering a client id and choosing a group, with checks against the client
 * tables. BindGroupId fills the group list from tblGroups, headed by a "Select" item. Each
 * Validate method runs a single COUNT query through Count, using the given client id and group,
 * against the IPOWEB or WEBADMIN database. The properties expose the inner controls, or set their
 * text, state and focus.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;

public partial class UserControls_ClientIdUC : UserControl
{
    protected TextBox txtClientId;
    protected Label lblClientId;
    protected DropDownList ddlGroupId;

    public string ClientId { get { return txtClientId.Text; } set { txtClientId.Text = value; } }
    public string GroupId { get { return ddlGroupId.SelectedValue; } set { ddlGroupId.SelectedValue = value; } }
    public bool Enabled { set { txtClientId.Enabled = value; ddlGroupId.Enabled = value; } }
    // Hides the client id box and its caption; the group list stays.
    public bool Hide { set { txtClientId.Visible = !value; lblClientId.Visible = !value; } }
    /// <summary>
    /// Only the exact value "Y" moves focus to the box; any other value does nothing.
    /// </summary>
    public string TextFocus { set { if (value == "Y") txtClientId.Focus(); } }
    public TextBox ClientIdControl { get { return txtClientId; } }
    public Label ClientIdCaption { get { return lblClientId; } }
    public DropDownList GroupIdControl { get { return ddlGroupId; } }

    private static UserInfo Info { get { return SessionManager.GetLoggedinUser.UserInfo; } }

    public void BindGroupId()
    {
        ddlGroupId.Items.Clear();
        ddlGroupId.DataSource = DataAccess.GetTable(Info.WEBADMINConString, "SELECT sGroupId FROM tblGroups ORDER BY sGroupId");
        ddlGroupId.DataTextField = "sGroupId";
        ddlGroupId.DataValueField = "sGroupId";
        ddlGroupId.DataBind();
        // The "Select" item is inserted at index 0 after binding so that it heads the list. Its
        // empty value is what GroupId returns while no group is chosen.
        ddlGroupId.Items.Insert(0, new ListItem("Select", ""));
    }

    public bool ValidateClientId(string clientId, string groupId)
    {
        // Returns true when at least one tblClients row has this client id and group.
        return Count(Info.IPOWEBConString, "SELECT COUNT(*) FROM tblClients WHERE sClientId = @p0 AND sGroupId = @p1", clientId, groupId) > 0;
    }

    // False for a client marked inactive.
    public bool ValidateClientIdInactive(string clientId, string groupId)
    {
        // Only rows marked inactive (bActive = 0) are counted, so an unknown client also passes.
        // Pair this check with ValidateClientId.
        return Count(Info.IPOWEBConString, "SELECT COUNT(*) FROM tblClients WHERE sClientId = @p0 AND sGroupId = @p1 AND bActive = 0", clientId, groupId) == 0;
    }

    public bool ValidateProductAllowed(string clientId, string groupId, int productType)
    {
        // productType is matched against nProductType; for example, ProductType.IPO is 1.
        return Count(Info.IPOWEBConString, "SELECT COUNT(*) FROM tblClientProducts WHERE sClientId = @p0 AND sGroupId = @p1 AND nProductType = @p2", clientId, groupId, productType) > 0;
    }

    // True when the client has a UCC on at least one exchange.
    public bool ValidateUCC(string clientId, string groupId)
    {
        // Either UCC column being non-empty is enough. A NULL column makes its comparison NULL, so
        // it does not count as a UCC.
        return Count(Info.WEBADMINConString, "SELECT COUNT(*) FROM tblClientUCC WHERE sClientId = @p0 AND sGroupId = @p1 AND (sNSEUCC <> '' OR sBSEUCC <> '')", clientId, groupId) > 0;
    }

    private static int Count(string conString, string sql, params object[] values)
    {
        // COUNT(*) always returns exactly one row, so the scalar is never missing and converts
        // directly to an int.
        return Convert.ToInt32(DataAccess.GetValue(conString, sql, values));
    }
}
