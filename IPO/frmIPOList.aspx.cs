using System;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;

// The offers that have not ended (the last end date of their categories), each with a link to bid.
public partial class IPO_frmIPOList : BasePage
{
    protected GridView gvIPOList;

    protected void Page_Load(object sender, EventArgs e)
    {
        gvIPOList.DataSource = DataAccess.GetTable(SessionManager.GetLoggedinUser.UserInfo.IPOWEBConString,
            "SELECT m.sIPOCode, m.sIPOName, m.nOfferType, CASE m.nOfferType WHEN 1 THEN 'IPO' WHEN 2 THEN 'FPO' WHEN 3 THEN 'OFS' END AS sOfferType,"
            + " MAX(c.dtEndDate) AS dtEndDate FROM tblIPOMaster m JOIN tblIPOCategory c ON c.sIPOCode = m.sIPOCode"
            + " GROUP BY m.sIPOCode, m.sIPOName, m.nOfferType HAVING MAX(c.dtEndDate) >= @p0 ORDER BY m.sIPOCode",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        gvIPOList.DataBind();
    }
}
