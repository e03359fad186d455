using System.Configuration;
using System.Web;

namespace FT
{
    // The signed-in user, held in the session by the sign-in page.
    public static class SessionManager
    {
        public const string LOGGED_IN_USER = "LoggedinUser";

        public static LoggedInUser GetLoggedinUser
        {
            get { return HttpContext.Current == null || HttpContext.Current.Session == null ? null : HttpContext.Current.Session[LOGGED_IN_USER] as LoggedInUser; }
        }
    }

    // A row of tblUsers; a client user's UserId and GroupId are its client id and group.
    public class LoggedInUser
    {
        public LoggedInUser(string userId, string groupId, string userCode, string groupCode, string ocToken, bool isAdmin)
        {
            UserId = userId;
            GroupId = groupId;
            UserCode = userCode;
            GroupCode = groupCode;
            OCToken = ocToken;
            IsAdmin = isAdmin;
            UserInfo = new UserInfo();
        }

        public string UserId { get; private set; }
        public string GroupId { get; private set; }
        public string UserCode { get; private set; }
        public string GroupCode { get; private set; }
        public string OCToken { get; private set; }
        public bool IsAdmin { get; private set; }
        public UserInfo UserInfo { get; private set; }
    }

    // The connection strings and addresses of the user's session, from web.config.
    public class UserInfo
    {
        private static string Con(string name) { return ConfigurationManager.ConnectionStrings[name].ConnectionString; }

        public string IPOWEBConString { get { return Con("IPOWEBConString"); } }
        public string OMConString { get { return Con("OMConString"); } }
        public string PGWDBConString { get { return Con("PGWDBConString"); } }
        public string WEBADMINConString { get { return Con("WEBADMINConString"); } }
        public string OCProfileDBConString { get { return Con("OCProfileDBConString"); } }
        public string OMIP { get { return ConfigurationManager.AppSettings["OMIP"]; } }
    }
}
