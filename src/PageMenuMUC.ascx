<%@ Control Language="C#" CodeFile="PageMenuMUC.ascx.cs" Inherits="PageMenuMUC" %>
<h2><asp:Literal ID="ltMenu" runat="server" /></h2>
