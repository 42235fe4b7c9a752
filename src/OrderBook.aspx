<%@ Page Language="C#" CodeFile="OrderBook.aspx.cs" Inherits="OrderBook" %>
<%@ Register TagPrefix="uc" TagName="OrderBookUC" Src="~/OrderBookUC.ascx" %>
<%@ Register TagPrefix="uc" TagName="PageMenuMUC" Src="~/PageMenuMUC.ascx" %>
<!DOCTYPE html>
<html>
<head>
<title>Order Book</title>
<%=strCSS%>
<script type="text/javascript">
var strUserCode = '<%=strUserCode%>', strUserId = '<%=strUserId%>', strOCToken = '<%=strOCToken%>', strLoginMode = '<%=strLoginMode%>';
var LoginAllowedArr = [<%=strLoginAllowedArr%>];
</script>
</head>
<body>
<form id="form1" runat="server">
<uc:PageMenuMUC ID="PMUC1" runat="server" />
<asp:Label ID="lblErrorTxt" runat="server" />
<div id="divOrderBook1" runat="server">
Exchange <asp:DropDownList ID="cmbExchange" runat="server" />
Symbol <asp:TextBox ID="txtSymbol" runat="server" />
Status <asp:DropDownList ID="cmbStatus" runat="server" />
Product <asp:DropDownList ID="cmbProductType" runat="server" />
Exch. Order No <asp:TextBox ID="txtExchOrdNo" runat="server" />
Order Type <asp:DropDownList ID="cmbOrderType" runat="server" />
<asp:CheckBox ID="chkPos" runat="server" Text="POS" />
<div id="dvSOR" runat="server"><asp:CheckBox ID="chkSOR" runat="server" Text="SOR" /></div>
<asp:CheckBox ID="chkSPOS" runat="server" Text="SPOS" />
<asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
<asp:Button ID="btnBack" runat="server" Text="Back" OnClick="btnBack_Click" />
<asp:Label ID="lblDescription" runat="server" />
<uc:OrderBookUC ID="OrderBookUC" runat="server" />
<asp:Button ID="btnCancelOrders" runat="server" Text="Cancel Order" OnClick="btnConfirm_Click" />
</div>
<asp:HiddenField ID="hidGatewayOrderNo" runat="server" />
<div id="divCancel" runat="server">
Cancel this order?
<asp:Button ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" />
<asp:Button ID="btnNo" runat="server" Text="No" OnClick="btnNo_Click" />
</div>
<div id="divpopupSecondLevelAuth" runat="server" style="display:none">
<asp:Label ID="lblAuthMsg" runat="server" />
<input type="password" id="txtOtp" runat="server" />
<asp:Button ID="btnAuth" runat="server" OnClick="btnAuthenticate_Click" />
<asp:LinkButton ID="hpGenerateCipher" runat="server" OnClick="hpGenerateCipher_Click" />
<asp:Label ID="lblCipherMsg" runat="server" />
<asp:Label ID="lblCipherError" runat="server" />
</div>
</form>
</body>
</html>
