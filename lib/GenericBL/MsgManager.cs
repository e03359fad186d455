using System;
using System.Configuration;

namespace FT.GenericBL
{
    // Message texts by code, from tblMessages of the WEBADMIN database.
    public static class MsgManager
    {
        public static string GetMsgCodeValue(string code)
        {
            object text = DataAccess.GetValue(ConfigurationManager.ConnectionStrings["WEBADMINConString"].ConnectionString,
                "SELECT sMsgText FROM tblMessages WHERE sMsgCode = @p0", code);
            return text == null || text == DBNull.Value ? code : text.ToString();
        }
    }
}
