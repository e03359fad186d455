using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FT
{
    // Base of the site's pages: sends a request without a signed-in user to the sign-in page.
    public class BasePage : Page
    {
        public const string SIGN_IN_URL = "~/stubs/SignIn/Login.aspx";

        protected override void OnPreInit(EventArgs e)
        {
            if (SessionManager.GetLoggedinUser == null)
            {
                Response.Redirect(SIGN_IN_URL + "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl), true);
            }
            base.OnPreInit(e);
        }

        // The physical folder of the site's files, ending with a separator.
        public string FILESFolder
        {
            get { return Path.Combine(HttpRuntime.AppDomainAppPath, "Files") + Path.DirectorySeparatorChar; }
        }

        // Shows the message (an HTML fragment of "<br/><li>..." items) in the page's lblErrorMsg.
        public static void ShowCustomizedErrorMessage(string message, Page page, Type type)
        {
            Label label = page.FindControl("lblErrorMsg") as Label;
            if (label != null)
            {
                label.Text += "<ul>" + message + "</ul>";
            }
            else
            {
                page.ClientScript.RegisterStartupScript(type, "ErrorMessage", "alert(" + HttpUtility.JavaScriptStringEncode(message, true) + ");", true);
            }
        }
    }
}
