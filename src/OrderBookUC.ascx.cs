using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT;

public partial class OrderBookUC : UserControl
{
    public string Market, Symbol, Status, ProductType, ProductTypeVal, ExchangeOrdNo;
    public string IsPOSChecked, IsSORChecked, IsSPOSChecked;
    public int OrderType, MarketSegmentId, Token;
    public bool IsUserInactive, IsMobileDevice, IsTabletDevice;
    private bool bBindOrderBook;

    // the grid is filled at PreRender, after the page's click handlers, so that it shows what they did
    public void BindOrderBook()
    {
        bBindOrderBook = true;
    }

    public void RegisterRowEvent()
    {
        gvOrderBook.RowDataBound += gvOrderBook_RowDataBound;
    }

    // a small screen does without the exchange order number and the product
    public void SetColumnAttributes()
    {
        gvOrderBook.Columns[1].Visible = false;
        gvOrderBook.Columns[7].Visible = false;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if (!bBindOrderBook)
            return;
        DataTable dt = OrderServer.GetOrders(SessionManager.GetLoggedinUser.UserId);
        foreach (DataRow dr in dt.Select())
        {
            if (!IsMatch(dr))
                dt.Rows.Remove(dr);
        }
        gvOrderBook.DataSource = dt;
        gvOrderBook.DataBind();
    }

    // ALL, an empty field and 0 do not filter; a checked box keeps only the orders flagged so
    private bool IsMatch(DataRow dr)
    {
        return (Market == "ALL" || Market == (string)dr["Exchange"])
            && (Symbol == "" || Symbol == (string)dr["Symbol"])
            && (Status == "ALL" || Status == (string)dr["Status"])
            && (ProductType == "ALL" || ProductTypeVal == (string)dr["Product"])
            && (ExchangeOrdNo == "" || ExchangeOrdNo == (string)dr["ExchOrdNo"])
            && (OrderType == 0 || OrderType.ToString() == (string)dr["OrderType"])
            && (MarketSegmentId == 0 || MarketSegmentId.ToString() == (string)dr["MarketSegmentId"])
            && (Token == 0 || Token.ToString() == (string)dr["Token"])
            && (IsPOSChecked == "0" || (string)dr["POS"] == "1")
            && (IsSORChecked == "0" || (string)dr["SOR"] == "1")
            && (IsSPOSChecked == "0" || (string)dr["SPOS"] == "1");
    }

    // mobile: a pending order's row opens its cancellation; desktop: a click selects the row's order
    protected void gvOrderBook_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (IsUserInactive || e.Row.RowType != DataControlRowType.DataRow)
            return;
        DataRowView drv = (DataRowView)e.Row.DataItem;
        if (!IsMobileDevice)
            e.Row.Attributes["onclick"] = "document.getElementById('hidGatewayOrderNo').value='" + drv["GWOrdNo"] + "'";
        else if ((string)drv["Status"] == "Pending")
            e.Row.Attributes["onclick"] = "location.href='OrderBook.aspx?Type=C&GWOrdNo=" + drv["GWOrdNo"] + "'";
    }
}
