// Stand-in for AjaxControlToolkit's ModalPopupExtender (the toolkit is not served by the package
// registry). It shows its popup panel after Show() and hides it otherwise, on the server side.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupControlID { get; set; }

        public void Show() { ViewState["Shown"] = true; }
        public void Hide() { ViewState["Shown"] = false; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WebControl popup = NamingContainer.FindControl(PopupControlID) as WebControl;
            if (popup != null)
            {
                bool shown = ViewState["Shown"] as bool? ?? false;
                popup.Style["display"] = shown ? "block" : "none";
                ViewState["Shown"] = false;
            }
        }
    }
}
