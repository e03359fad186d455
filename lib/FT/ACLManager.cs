/*
 * Grants an activity when tblUserACL in the WEBADMIN database holds at least one row for the
 * signed-in user's UserId and that activity id, such as an ACTIVITIES value.
 */
using System;
using FT.GenericBL;

namespace FT
{
    // Activity ids of tblUserACL.
    public enum ACTIVITIES { IPOWalkInClient_Tab = 101, IPO_Allow_Post_Offer_Booking = 102 }

    // Rights of the signed-in user, from tblUserACL.
    public static class ACLManager
    {
        public static bool IsACLAllowed(int activityId)
        {
            LoggedInUser user = SessionManager.GetLoggedinUser;
            return Convert.ToInt32(DataAccess.GetValue(user.UserInfo.WEBADMINConString,
                "SELECT COUNT(*) FROM tblUserACL WHERE sUserId = @p0 AND nActivityId = @p1", user.UserId, activityId)) > 0;
        }
    }
}
