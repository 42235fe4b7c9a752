/*
 * Lets pages ask whether the session's signed-in user is INACTIVE; with nobody signed in, the
 * answer is false.
 */
using System.Web.UI;
using FT;

namespace FTWebControl
{
    public class BasePage : Page
    {
        protected bool IsInactiveUser
        {
            get
            {
                User objUser = SessionManager.GetLoggedinUser;
                return objUser != null && objUser.UserInfo.Status == "INACTIVE";
            }
        }
    }
}
