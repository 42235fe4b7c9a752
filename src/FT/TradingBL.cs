/*
 * Builds the lists and lookups of the order book: exchange rows, status, product and order type
 * lists as Text/Value tables, and the mapping from an exchange's list segment id to its orders'
 * market segment id. It also finds one user's order by gateway order number and sends it for
 * cancellation. Everything reads the fixed Exchanges table or OrderServer. The order type list
 * also depends on the thread-static AMO flag, which must be set on the same thread before
 * ReturnOrderTypeDT runs.
 */
using System;
using System.Data;
using System.Linq;

namespace FT.TradingBL
{
    public static class CommonMethods
    {
        // exchange, its segment id in the exchange list, the market segment id that its orders carry
        static readonly string[][] Exchanges = { new[] { "NSE", "1", "1" }, new[] { "NFO", "2", "2" }, new[] { "BSE", "3", "4" } };

        // set for the request being served: the order type list reads it
        [ThreadStatic]
        public static string AMOLicenseAllowedForUser;

        public static string AllowedAMOLicense(int nAMOLicenseAllowedForUser)
        {
            // 1 gives "Y"; any other count, 0 included, gives "N".
            return nAMOLicenseAllowedForUser == 1 ? "Y" : "N";
        }

        // "NSE,BSE" gives the items of a script array: 'NSE','BSE'
        public static string ReturnLoginAllowedArray(string strLoginAllowed)
        {
            return "'" + strLoginAllowed.Replace(",", "','") + "'";
        }

        public static DataTable GetExchangeswithNormalSegmentId(string strExchangesAllowed, bool bNormalSegment, bool bIsMobile)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Exchange");
            dt.Columns.Add("SegmentId");
            // Matching is exact and case-sensitive, so "nse" or " BSE" selects nothing. Rows
            // follow the order of Exchanges, not of the input: "BSE,NSE" still yields NSE then
            // BSE.
            foreach (string[] arrExchange in Exchanges.Where(arr => strExchangesAllowed.Split(',').Contains(arr[0])))
                dt.Rows.Add(arrExchange[0], arrExchange[1]);
            return dt;
        }

        public static int GetMappedMarketSegmentId(int nSegmentId)
        {
            // Maps the list's segment id to the one orders carry: 3 gives 4 for BSE, and 1 gives
            // 1. An id not in the table, such as 9, makes First throw InvalidOperationException.
            return Convert.ToInt32(Exchanges.First(arr => arr[1] == nSegmentId.ToString())[2]);
        }

        public static DataTable GetOrderStatus()
        {
            return TextValueTable("ALL", "Pending", "Executed", "Cancelled", "Rejected");
        }

        public static DataTable GetProductType(string strManagerVersion, bool bAddAll)
        {
            return TextValueTable("ALL", "CNC", "MIS", "NRML");
        }

        public static DataTable ReturnOrderTypeDT()
        {
            DataTable dt = TextValueTable("ALL|0", "Regular|1", "Stop Loss|2");
            // AMO is appended last, with value 3, only when the flag is exactly "Y"; a flag never
            // set on this thread is null and leaves it out.
            if (AMOLicenseAllowedForUser == "Y")
                dt.Rows.Add("AMO", "3");
            return dt;
        }

        // each item is "Text|Value", or one word for both
        static DataTable TextValueTable(params string[] arrItems)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Text");
            dt.Columns.Add("Value");
            foreach (string strItem in arrItems)
            {
                string[] arrTextValue = strItem.Split('|');
                // Text is the part before the first |, and Value is the part after the last: "Stop
                // Loss|2" gives Stop Loss and 2, and "CNC" gives CNC for both.
                dt.Rows.Add(arrTextValue[0], arrTextValue[arrTextValue.Length - 1]);
            }
            return dt;
        }
    }

    public class OrderDetails
    {
        /// <summary>
        /// Null when the lookup found no order.
        /// </summary>
        private DataRow drOrder;

        public bool SuccessfullyRetrieved
        {
            get { return drOrder != null; }
        }

        public OrderDetails(string strGatewayOrderNo, User objUser, bool bIsMobile)
        {
            // Searches only this user's orders, so another user's gateway number yields null.
            drOrder = OrderServer.GetOrders(objUser.UserId).Select().FirstOrDefault(dr => (string)dr["GWOrdNo"] == strGatewayOrderNo);
        }

        public void SubmitOrderForCancellation(string strQueuePath, string strBSEPartType)
        {
            // Check SuccessfullyRetrieved first: with no order, indexing drOrder throws
            // NullReferenceException. The message is "gateway no|part type", e.g. "1001|" when the
            // part type is null or empty.
            OrderServer.Send(strQueuePath, drOrder["GWOrdNo"] + "|" + strBSEPartType);
        }
    }
}
