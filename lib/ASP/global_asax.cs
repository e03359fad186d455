namespace ASP
{
    // The application class that the page casts Context.ApplicationInstance to; Global.asax
    // names it with Inherits, so the runtime creates it for every request.
    public class global_asax : System.Web.HttpApplication { }
}
