/*
 * Backs an order book report page: each load detects mobile or tablet, sets captions, configures
 * the OrderBookUC control and, when a user is in session, fills the filter lists on first load or
 * copies the current filters into the control on postback. BindOrderBook pushes every filter into
 * the control and can also apply query-string values for segment, token, description and, on
 * mobile, a cancel request. A mobile cancel goes through the divCancel confirm panel, then an
 * optional security PIN popup, then CancelOrder, which reads the gateway order number kept in
 * hidGatewayOrderNo across postbacks. The handlers pass control to one another by toggling the
 * visibility of divOrderBook1, divCancel and divpopupSecondLevelAuth.
 */
using System;
using System.Data;
using System.Web.UI; 
using FT;
using FT.TradingBL;
using FT.GenericBL;
using FT.Events;

using System.Web.UI.WebControls;
using FTWebControl;
public partial class OrderBook : BasePage
{
    /// <summary>
    /// Set from the session in Page_Load. BindOrderBook and the parameterless CancelOrder read it,
    /// so both depend on Page_Load having found a logged-in user on the same request.
    /// </summary>
    private User objUser;
    protected bool IsMobileRequest;
    protected bool IsTabletDevice;
    /// <summary>
    /// These four stay empty when no user is in session, because they are only assigned inside the
    /// objUser check.
    /// </summary>
    public string strUserCode = "";
    public string strUserId = "";
    public string strOCToken = "";
    public string strLoginMode = "";
	protected string strCSS = string.Empty;
    protected string strLoginAllowedArr = string.Empty;
    /// <summary>
    /// Resolved from message code "OTP1" when the page object is built, and shown as the PIN
    /// popup's prompt.
    /// </summary>
    protected string strOtpMsg = MsgManager.GetMsgCodeValue("OTP1");
	protected void Page_Load(object sender, EventArgs e)
	{
        try
        {
           
            IsMobileRequest = Utility.IsMobileDevice();
            IsTabletDevice = Utility.IsTabletDevice();
            strCSS = Utility.IncludeCSS("Grid");
            hpGenerateCipher.Text = ConfigManager.GENERATE_CIPHER_CAPTION;
            lblAuthMsg.Text = strOtpMsg;
            btnAuth.Text = ConfigManager.AUTHENTICATE_BUTTON_CAPTION;
            if (IsMobileRequest)
			{
				// Only mobile requests get the page menu and the adjusted column attributes.
				PMUC1.CreatePageMenu("Reports");
                OrderBookUC.SetColumnAttributes();
                if (Request["LOGINALLOWEDERROR"] != null)
                {
                    // The value is HTML-encoded, so query text is shown as plain text rather than
                    // being parsed as markup.
                    lblErrorTxt.Text = Server.HtmlEncode(Request.QueryString["LOGINALLOWEDERROR"]);
                }
                else
                {
                    lblErrorTxt.Text = string.Empty;
                }
            }
            // The device flags are set before RegisterRowEvent, so row handling is wired with the
            // current device type.
            OrderBookUC.IsMobileDevice = IsMobileRequest;
            OrderBookUC.IsTabletDevice = IsTabletDevice;
            OrderBookUC.RegisterRowEvent();
            // Every load resets the panels to show the book and hide the confirm panel; click
            // handlers, which run after Page_Load, may change this.
            divOrderBook1.Visible = true;
            divCancel.Visible = false;
            objUser = SessionManager.GetLoggedinUser;
            if (objUser != null)
            {
                strLoginAllowedArr = CommonMethods.ReturnLoginAllowedArray(objUser.LoginAllowed);
                strUserCode = objUser.UserCode;
                strUserId = objUser.UserId;
                strOCToken = objUser.OCToken;
                strLoginMode = Convert.ToString(objUser.LoginMode);
                if (!this.Page.IsPostBack)
                {
                    // Only the first load fills the lists; on postbacks ViewState keeps their
                    // items and the user's selections.
                    DataTable dtExch = CommonMethods.GetExchangeswithNormalSegmentId(objUser.ExchangesAllowed, true, IsMobileRequest);
                    // A row filled by position in its first two columns is inserted at index 0, so
                    // "ALL" becomes the first and default exchange choice.
                    DataRow dr = dtExch.NewRow();
                    dr[0] = "ALL";
                    dr[1] = "ALL";
                    dtExch.Rows.InsertAt(dr, 0);
                    cmbExchange.DataSource = dtExch;
                    cmbExchange.DataTextField = "Exchange";
                    cmbExchange.DataValueField = "SegmentId";
                    cmbExchange.DataBind();
                    // The AMO license string is stored on CommonMethods before any bind;
                    // BindOrderBook recomputes it each time.
                    int nAMOLicenseAllowedForUser = Convert.ToInt32(objUser.AMOLicenseAllowedForUser);
                    string strLicense = CommonMethods.AllowedAMOLicense(nAMOLicenseAllowedForUser);
                    CommonMethods.AMOLicenseAllowedForUser = strLicense;

                    cmbStatus.DataSource = CommonMethods.GetOrderStatus();
                    cmbStatus.DataTextField = "Text";
                    cmbStatus.DataValueField = "Value";
                    cmbStatus.DataBind();

                    cmbProductType.DataSource = CommonMethods.GetProductType(objUser.ManagerVersion, true);
                    cmbProductType.DataTextField = "Text";
                    cmbProductType.DataValueField = "Value";
                    cmbProductType.DataBind();
                    // Preselects the product type that matches the user's stored report product.
                    cmbProductType.Text = objUser.UserReportProduct;

                    cmbOrderType.DataSource = CommonMethods.ReturnOrderTypeDT();
                    cmbOrderType.DataTextField = "Text";
                    cmbOrderType.DataValueField = "Value";
                    cmbOrderType.DataBind();

                    // true applies query-string filters, so links opening this page only filter
                    // the first load.
                    BindOrderBook(true);

                    //this will disable cancel button for INACTIVE user
                    if (base.IsInactiveUser)
                    {
                        btnCancelOrders.Enabled = false;
                    }
                }
                else
                {
                    // On postback the current filters are copied into the control. Desktop
                    // rebinding waits for btnSubmit_Click, while mobile rebinds here with false,
                    // so a query-string cancel is not triggered again.
                    OrderBookUC.Market = cmbExchange.SelectedItem.Text;
                    OrderBookUC.Symbol = txtSymbol.Text.ToUpper().Trim();
                    OrderBookUC.Status = cmbStatus.SelectedItem.Text;
                    OrderBookUC.ProductType = cmbProductType.SelectedItem.Text;
                    OrderBookUC.ExchangeOrdNo = txtExchOrdNo.Text.Trim();
                    if (IsMobileRequest)
                       BindOrderBook(false);
                }
                // The SOR option is hidden on mobile; on desktop it is shown only when
                // CONST_SOR_ALLOWED equals exactly "ON".
                if (IsMobileRequest)
                    dvSOR.Attributes.Add("style", "display:none");
                else if (ConfigManager.CONST_SOR_ALLOWED == "ON")
                    dvSOR.Attributes.Add("style", "display");
                else
                    dvSOR.Attributes.Add("style", "display:none");
            }
            cmbExchange.Focus();
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed, so the page still renders with whatever was set
            // before the failure.
            ErrorLog.WriteLog("OrderBook.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }


    /// <summary>
    /// Copies all filter controls into OrderBookUC and then binds it; with bCheckQueryString true,
    /// query-string values override or extend the filters.
    /// </summary>
    private void BindOrderBook(bool bCheckQueryString)
    {
        try
        {
            // Segment and token are reset to 0 on each bind, so a filter taken from the query
            // string does not carry into later binds.
            OrderBookUC.MarketSegmentId = 0;
            OrderBookUC.Token = 0;
            OrderBookUC.Market = cmbExchange.SelectedItem.Text;
            OrderBookUC.Symbol = txtSymbol.Text.ToUpper().Trim();
            OrderBookUC.Status = cmbStatus.SelectedItem.Text;
            OrderBookUC.ProductType = cmbProductType.SelectedItem.Text;
            OrderBookUC.ProductTypeVal = cmbProductType.SelectedItem.Value;
            OrderBookUC.ExchangeOrdNo = txtExchOrdNo.Text.Trim();
            OrderBookUC.OrderType = Convert.ToInt32(cmbOrderType.SelectedValue);
            OrderBookUC.IsUserInactive = base.IsInactiveUser;
            // The three checkboxes are passed to the control as the strings "1" or "0".
            if (chkPos.Checked)
            {
                OrderBookUC.IsPOSChecked = "1";
            }
            else
            {
                OrderBookUC.IsPOSChecked = "0";
            }
            if (chkSOR.Checked)
            {
                OrderBookUC.IsSORChecked = "1";
            }
            else
            {
                OrderBookUC.IsSORChecked = "0";
            }
            if (chkSPOS.Checked)
            {
                OrderBookUC.IsSPOSChecked = "1";
            }
            else
            {
                OrderBookUC.IsSPOSChecked = "0";
            }

            if (bCheckQueryString)
            {
                if (Request.QueryString["SegId"] != null)
                {
                    // A non-numeric SegId throws here, and the catch below logs it and skips the
                    // bind. For SegId=5, the dropdown selects value "5", Market takes that item's
                    // text, and the control receives the mapped segment id.
                    int nSegID = Convert.ToInt32(Request.QueryString["SegId"]);
                    OrderBookUC.MarketSegmentId = CommonMethods.GetMappedMarketSegmentId(nSegID);
                    cmbExchange.SelectedValue = nSegID.ToString();
                    OrderBookUC.Market = cmbExchange.SelectedItem.Text;
                }
                if (Request.QueryString["Token"] != null)
                {
                    OrderBookUC.Token = Convert.ToInt32(Request.QueryString["Token"]);
                }
                if (Request.QueryString["ScripDesc"] != null)
                {
                    string str = Request.QueryString["ScripDesc"];
                    // "AMP;" stands for an ampersand in the description, for example "A AMP;B"
                    // becomes "A &B", and the result is HTML-encoded before display.
                    if (str.IndexOf("AMP;")!=-1)
                    {
                        str = str.Replace("AMP;", "&");
                    }
                    lblDescription.Text = Server.HtmlEncode(str);
                }
                else
                {
                    lblDescription.Text = "";
                }
                if (IsMobileRequest)
                {
                    if (Request.QueryString["Type"] != null && Request.QueryString["GWOrdNo"] != null)
                    {
                        // Storing the order number in a hidden field keeps it across the postback
                        // that btnConfirm_Click handles.
                        hidGatewayOrderNo.Value = Request.QueryString["GWOrdNo"];

                        // "C" and "COMS" both only open the confirm panel; any other Type just
                        // stores the number.
                        if (Request.QueryString["Type"] == "C")
                        {
                            CancelOrder(Request.QueryString["GWOrdNo"]);
                        }
                        else if (Request.QueryString["Type"] == "COMS")
                        {
                            CancelOrder(Request.QueryString["GWOrdNo"]);
                        }
                    }
                }
            }
            else
            {
                lblDescription.Text = "";
            }
            int nAMOLicenseAllowedForUser = Convert.ToInt32(objUser.AMOLicenseAllowedForUser);
            string strLicense = CommonMethods.AllowedAMOLicense(nAMOLicenseAllowedForUser);
            CommonMethods.AMOLicenseAllowedForUser = strLicense;
            // Everything above only sets properties; the control does its binding here.
            OrderBookUC.BindOrderBook();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderBook.aspx", "BindOrderBook", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Left empty to turn off the check that server controls are rendered inside a server form,
    /// which lets a control be rendered on its own.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // false binds with the on-screen filters only, ignoring any query string.
        BindOrderBook(false);
    }
    protected void btnBack_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/LBS/NetNetM.aspx?MenuId=506&Page=General");
    }


    /// <summary>
    /// Only opens the confirm panel; the order number has already been stored in hidGatewayOrderNo
    /// by the caller.
    /// </summary>
    protected void CancelOrder(string strGatewayOrderNo)
    {
        try
        {
                DisplayCancelConfirmDiv();
            
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderBook.aspx", "CancelOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #region "Second Level Auth"
    /// <summary>
    /// Acts only when both flags are true: it shows the PIN popup, hides the other panels, clears
    /// and focuses the masked PIN box, and hides the popup again for VendorId "4".
    /// </summary>
    private void ShowHideAuthDetails(bool isVisible, bool isMobileRequest)
    {
            if (isVisible)
            {
                if (isMobileRequest)
                {
                    divpopupSecondLevelAuth.Style.Add(HtmlTextWriterStyle.Display, "block");
                    divCancel.Visible = false;
                    divOrderBook1.Visible = false;                   
                    txtOtp.Value = "";
                    txtOtp.Focus();
                    txtOtp.Attributes.Add("type", "password");
                    if(SessionManager.GetLoggedinUser.VendorId=="4")
                    {
                        divpopupSecondLevelAuth.Style.Add(HtmlTextWriterStyle.Display, "none");
                    }
                    
                }
            }
    }
    #endregion
    #region "Cancel Order One Level"
    protected void DisplayCancelConfirmDiv()
    {
        try
        {
            // Swaps the book for the confirm panel; btnConfirm_Click or btnNo_Click handles the
            // next postback.
            divCancel.Visible = true;
            divOrderBook1.Visible = false;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderBook.aspx", "CancelOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion
    /// <summary>
    /// The PIN popup is offered only on mobile, only when the second-level auth setting is "ON",
    /// and only if the status check returns true. Otherwise the order is cancelled right away once
    /// validation passes.
    /// </summary>
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        try
        {

            bool isShowMPIN = false;
            if (IsMobileRequest && ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")
            {
                // The authentication status is set before CheckSeconLevelAuthStatus is called, and
                // this order is kept.
                Utility.SetAuthenticationStatus(true);
                isShowMPIN = Utility.CheckSeconLevelAuthStatus(SessionManager.GetLoggedinUser.UserId, SessionManager.GetLoggedinUser.GroupId, false);
            }
            if (isShowMPIN)
            {
                ShowHideAuthDetails(true, IsMobileRequest);
            }
            else if (this.Page.IsValid)
            {
                
                CancelOrder();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderBook", "btnConfirm_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    /// <summary>
    /// Reloads the order by the stored gateway number and submits the cancellation only if the
    /// order was found. Then it blocks the request for the configured interval and shows the book
    /// again.
    /// </summary>
    private void CancelOrder()
    {
        OrderDetails objOrderDetails = new OrderDetails(hidGatewayOrderNo.Value, objUser, IsMobileRequest);
        if (objOrderDetails.SuccessfullyRetrieved)
        {
            objOrderDetails.SubmitOrderForCancellation(objUser.UserInfo.OCMsmqpath, objUser.BSEPartType);
        }
        System.Threading.Thread.Sleep(ConfigManager.MOBILE_CANCELORDER_SLEEP_INTERVAL);
        divCancel.Visible = false;
        divOrderBook1.Visible = true;
        
    }
    protected void btnAuthenticate_Click(object sender, EventArgs e)
    {
        try
        {
            // The previous error is cleared first, so only this attempt's message shows.
            lblCipherError.Text = string.Empty;
            if (txtOtp.Value.Trim() != string.Empty)
            {
                // The cancellation runs only after a successful check; on failure,
                // AuthenticateUser has already put the server's message in lblCipherError.
                if (AuthenticateUser())
                {
                    divpopupSecondLevelAuth.Style.Add(HtmlTextWriterStyle.Display, "none");
                    CancelOrder();
                }
            }
            else
            {
                // An empty PIN hides both panels, so only the popup and the error remain.
                divCancel.Visible = false;
                divOrderBook1.Visible = false;
                lblCipherError.Text = "Please enter security pin.";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEnry.aspx", "btnAuthenticate_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Treats the response as "code|message", where code "0" means success. For "1|Invalid PIN" it
    /// returns false and shows "Invalid PIN". An empty response returns false with no message, and
    /// a non-"0" response without '|' throws, is logged, and returns false.
    /// </summary>
    private bool AuthenticateUser()
    {
        bool isAuthenticated = false;
        string strErroMsg = string.Empty;
        string strCipherCode = string.Empty;
        string strResponse = string.Empty;

        try
        {
            // This local reads the user fresh from the session and hides the field of the same
            // name.
            User objUser = SessionManager.GetLoggedinUser;
            strCipherCode = txtOtp.Value.Trim();
            strResponse = Utility.Authenticate(objUser.UserId, objUser.GroupId, strCipherCode, false, objUser.SSOEnabled, objUser.SSOAPPId, objUser.SSOInstanceId);
            if (strResponse.Length > 0)
            {
                string[] strResponseArr = strResponse.Split('|');
                if (strResponseArr[0] == "0")
                {
                    isAuthenticated = true;
                }
                else
                {
                    strErroMsg = strResponseArr[1];
                }
            }
            lblCipherError.Text = strErroMsg;

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEnry.aspx", "AuthenticateUser", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        return isAuthenticated;
    }
    protected void btnNo_Click(object sender, EventArgs e)
    {
        try
        {
            // Declining goes back to the book without cancelling anything.
            divCancel.Visible = false;
            divOrderBook1.Visible = true;
            
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderBook", "btnConfirm_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    protected void hpGenerateCipher_Click(object sender, EventArgs e)
    {
        try
        {
            // Both panels are hidden so that only the PIN popup area stays in view.
            divCancel.Visible = false;
            divOrderBook1.Visible = false;
            User objUser = SessionManager.GetLoggedinUser;
            // Expects "0|first|second". The label reads "Generated on first at second" only when
            // the code is "0" and both parts are non-empty. A "0" response with fewer parts
            // throws, and the catch logs it.
            string strResponse = Utility.ReGenerateCipherCode(objUser.UserId, objUser.GroupId, ((int)OnlineTransMode.OrderEntry).ToString());
            string[] strResponseArr = strResponse.Split('|');
            if (strResponseArr[0] == "0" && strResponseArr[1] != "" && strResponseArr[2] != "")
            {
                lblCipherMsg.Text = "Generated on " + strResponseArr[1] + " at " + strResponseArr[2];
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderBook.aspx.cs", "hpGenerateCipher_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
}
