/*
 * Empty subclasses of the ASP.NET Literal, Label, Button, LinkButton, CheckBox and validator
 * controls; they add nothing to their bases.
 */
using System.Web.UI.WebControls;

namespace FTWebControl
{
    public class FTWebLiteral : Literal { }
    public class FTWebLabel : Label { }
    public class FTWebButton : Button { }
    public class FTWebLinkButton : LinkButton { }
    public class FTWebCheckBox : CheckBox { }
    public class FTWebRequiredFieldValidator : RequiredFieldValidator { }
    public class FTWebRegularExpressionValidator : RegularExpressionValidator { }
}
