<%@ Control Language="C#" CodeFile="OrderBookUC.ascx.cs" Inherits="OrderBookUC" %>
<asp:GridView ID="gvOrderBook" runat="server" AutoGenerateColumns="false" CssClass="grid" EmptyDataText="No orders.">
<Columns>
<asp:BoundField DataField="GWOrdNo" HeaderText="Gateway Order No" />
<asp:BoundField DataField="ExchOrdNo" HeaderText="Exch. Order No" />
<asp:BoundField DataField="Exchange" HeaderText="Exchange" />
<asp:BoundField DataField="Symbol" HeaderText="Symbol" />
<asp:BoundField DataField="Side" HeaderText="Buy/Sell" />
<asp:BoundField DataField="Qty" HeaderText="Qty" />
<asp:BoundField DataField="Price" HeaderText="Price" />
<asp:BoundField DataField="Product" HeaderText="Product" />
<asp:BoundField DataField="Status" HeaderText="Status" />
</Columns>
</asp:GridView>
