// Stand-in for the sign-on server: GET SignOn.axd?UserId=... puts that user into the session and
// opens the order book. U1 is active, U2 inactive; an unknown id signs nobody in.
using System.Web;
using System.Web.SessionState;
using FT;

public class SignOnHandler : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        string strUserId = context.Request.QueryString["UserId"];
        User objUser = null;
        if (strUserId == "U1")
            objUser = NewUser(strUserId, "NSE,NFO,BSE", "CNC", "ACTIVE");
        else if (strUserId == "U2")
            objUser = NewUser(strUserId, "NSE,BSE", "ALL", "INACTIVE");
        SessionManager.GetLoggedinUser = objUser;
        context.Response.Redirect("OrderBook.aspx");
    }

    // no user is granted the AMO licence: AMOLicenseAllowedForUser stays 0
    static User NewUser(string strUserId, string strExchanges, string strReportProduct, string strStatus)
    {
        return new User { UserId = strUserId, UserCode = "C" + strUserId, OCToken = "OC" + strUserId, ExchangesAllowed = strExchanges,
            LoginAllowed = strExchanges, UserReportProduct = strReportProduct,
            UserInfo = new UserInfo { OCMsmqpath = @".\private$\ordercancel", Status = strStatus } };
    }
}
