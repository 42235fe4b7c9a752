// Stand-in for the order server and its cancellation queue: holds each user's orders in memory,
// gives a user's orders, and marks a pending order cancelled when its cancellation reaches the queue.
using System.Data;

public static class OrderServer
{
    static readonly DataTable Orders = new DataTable();

    static OrderServer()
    {
        foreach (string strColumn in "UserId GWOrdNo ExchOrdNo Exchange MarketSegmentId Token Symbol Side Qty Price Product OrderType Status POS SOR SPOS".Split(' '))
            Orders.Columns.Add(strColumn);
        foreach (string strOrder in new string[] {
            "U1 1001 2001 NSE 1 2885 RELIANCE Buy 10 2450.50 CNC 1 Pending 0 0 0",
            "U1 1002 2002 NSE 1 11536 TCS Sell 5 3500.00 CNC 2 Executed 1 0 0",
            "U1 1003 2003 BSE 4 500325 RELIANCE Buy 20 2448.00 CNC 1 Executed 0 1 0",
            "U1 1004 2004 NFO 2 35001 NIFTY26DECFUT Buy 50 24000.00 NRML 1 Pending 0 0 1",
            "U1 1005 2005 NSE 1 1594 INFY Sell 15 1500.00 MIS 2 Rejected 0 0 0",
            "U1 1006 2006 NSE 1 1594 INFY Buy 15 1490.00 CNC 1 Pending 0 0 0",
            "U1 1007 2007 BSE 4 500209 INFY Buy 5 1495.00 CNC 2 Pending 0 0 0",
            "U2 2001 3001 NSE 1 2885 RELIANCE Sell 8 2455.00 CNC 1 Pending 0 0 0" })
            Orders.Rows.Add(strOrder.Split(' '));
    }

    public static DataTable GetOrders(string strUserId)
    {
        lock (Orders)
        {
            DataTable dt = Orders.Clone();
            foreach (DataRow dr in Orders.Rows)
            {
                if ((string)dr["UserId"] == strUserId)
                    dt.ImportRow(dr);
            }
            return dt;
        }
    }

    // the queue: a message "gateway order no|BSE part type" sent to a path on this machine
    public static void Send(string strQueuePath, string strMessage)
    {
        string strGatewayOrderNo = strMessage.Split('|')[0];
        lock (Orders)
        {
            foreach (DataRow dr in Orders.Rows)
            {
                if ((string)dr["GWOrdNo"] == strGatewayOrderNo && (string)dr["Status"] == "Pending")
                    dr["Status"] = "Cancelled";
            }
        }
    }
}
