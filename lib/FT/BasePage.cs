using System;
using System.IO;
using System.Web;
using System.Web.UI;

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

        // Shows the message (an HTML fragment of "<br/><li>..." items) in a box over the top of the
        // returned page; the page clears its own lblErrorMsg after validating, so the box is apart.
        public static void ShowCustomizedErrorMessage(string message, Page page, Type type)
        {
            page.ClientScript.RegisterStartupScript(type, "ErrorMessage" + message.GetHashCode(),
                "<div class=\"customizederror\" style=\"position:fixed;top:0;left:30%;background:#fee;border:1px solid red;padding:4px\" onclick=\"this.style.display='none'\"><ul>"
                + message + "</ul></div>", false);
        }
    }
}
