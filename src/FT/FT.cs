/*
 * Holds the shared plumbing of the site: the signed-in User kept in session state under the key
 * "User", settings read from appSettings, message texts and an error log kept as files under
 * App_Data, user-agent checks, and thin wrappers that pass second-level pin requests to
 * AuthServer. The session and user-agent members read HttpContext.Current, so they need a request
 * in progress. The settings classes read their values once, when each class is first used.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace FT
{
    public class User
    {
        public string UserId, UserCode, GroupId, OCToken, VendorId, ExchangesAllowed, LoginAllowed;
        public string UserReportProduct, ManagerVersion, BSEPartType, SSOAPPId, SSOInstanceId;
        public int LoginMode, AMOLicenseAllowedForUser;
        public bool SSOEnabled;
        public UserInfo UserInfo;
    }

    public class UserInfo
    {
        public string OCMsmqpath, Status;
    }

    public static class SessionManager
    {
        /// <summary>
        /// Null when no user is in the session or the stored object is not a User, because of the
        /// as cast; setting null leaves the session with no user.
        /// </summary>
        public static User GetLoggedinUser
        {
            get { return HttpContext.Current.Session["User"] as User; }
            set { HttpContext.Current.Session["User"] = value; }
        }
    }

    public static class ConfigManager
    {
        static NameValueCollection AppSettings = ConfigurationManager.AppSettings;
        public static readonly string GENERATE_CIPHER_CAPTION = AppSettings["GENERATE_CIPHER_CAPTION"];
        public static readonly string AUTHENTICATE_BUTTON_CAPTION = AppSettings["AUTHENTICATE_BUTTON_CAPTION"];
        public static readonly string CONST_SOR_ALLOWED = AppSettings["CONST_SOR_ALLOWED"];
        public static readonly string CONST_SECONDLEVEL_AUTH_STATUS = AppSettings["CONST_SECONDLEVEL_AUTH_STATUS"];
        /// <summary>
        /// A missing or non-numeric value makes int.Parse throw during type initialization, so
        /// every later use of ConfigManager fails with a TypeInitializationException.
        /// </summary>
        public static readonly int MOBILE_CANCELORDER_SLEEP_INTERVAL = int.Parse(AppSettings["MOBILE_CANCELORDER_SLEEP_INTERVAL"]);
    }

    public static class MsgManager
    {
        // App_Data/Messages.txt holds one CODE=text line a message
        public static string GetMsgCodeValue(string strCode)
        {
            // Reads the whole file on each call and returns the text after the first matching
            // prefix, e.g. a line "E1=Closed" gives "Closed" for "E1". The = in the prefix keeps
            // "E1" from matching "E10=...". A code with no line makes First throw
            // InvalidOperationException.
            return File.ReadAllLines(HostingEnvironment.MapPath("~/App_Data/Messages.txt"))
                .First(strLine => strLine.StartsWith(strCode + "=")).Substring(strCode.Length + 1);
        }
    }

    public static class Utility
    {
        public static bool IsMobileDevice()
        {
            // Appending "" turns a null UserAgent into an empty string before matching; an iPad
            // matches both this and IsTabletDevice.
            return Regex.IsMatch(HttpContext.Current.Request.UserAgent + "", "Mobi|Android|iPhone|iPad");
        }

        public static bool IsTabletDevice()
        {
            return Regex.IsMatch(HttpContext.Current.Request.UserAgent + "", "iPad|Tablet");
        }

        public static string IncludeCSS(string strName)
        {
            // For example, "Grid" gives href="CSS/Grid.css".
            return "<link rel=\"stylesheet\" type=\"text/css\" href=\"CSS/" + strName + ".css\" />";
        }

        public static string ReGenerateCipherCode(string strUserId, string strGroupId, string strTransMode)
        {
            return AuthServer.GeneratePin(strUserId, strGroupId, strTransMode);
        }

        public static string Authenticate(string strUserId, string strGroupId, string strCipherCode, bool bIsLogin,
            bool bSSOEnabled, string strSSOAppId, string strSSOInstanceId)
        {
            // Returns AuthServer's reply unchanged: "0|" on a match, "1|" plus a message
            // otherwise, so callers must parse it.
            return AuthServer.CheckPin(strUserId, strGroupId, strCipherCode);
        }

        public static bool CheckSeconLevelAuthStatus(string strUserId, string strGroupId, bool bIsLogin)
        {
            return AuthServer.IsPinRequired(strUserId, strGroupId);
        }

        public static void SetAuthenticationStatus(bool bStatus)
        {
            // Stores a boxed bool under "AuthenticationStatus"; readers must cast it back.
            HttpContext.Current.Session["AuthenticationStatus"] = bStatus;
        }
    }
}

namespace FT.Events
{
    public enum OnlineTransMode
    {
        OrderEntry
    }
}

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        public static readonly string EXCEPTION_STACKTRACE_STATUS = ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"];
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, string strStackTraceStatus, Exception ex)
        {
            // Only the exact value "ON" writes ex.ToString() with its stack trace; any other
            // value, null included, writes ex.Message alone.
            string strError = strStackTraceStatus == "ON" ? ex.ToString() : ex.Message;
            // Each entry is appended to App_Data/ErrorLog.txt as local time, page, method and
            // error, ending with a newline; AppendAllText creates the file when it is absent.
            File.AppendAllText(HostingEnvironment.MapPath("~/App_Data/ErrorLog.txt"),
                DateTime.Now + " " + strPage + " " + strMethod + ": " + strError + Environment.NewLine);
        }
    }
}
