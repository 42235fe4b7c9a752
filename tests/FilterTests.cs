/// <summary>
/// Checks each filter of the order book on its own, plus the scrip link that filters by segment and
/// token.
/// </summary>
[Collection("site")]
public class FilterTests
{
    [Theory]
    [InlineData("cmbProductType", "ALL", "1001 1002 1003 1004 1005 1006 1007")]
    [InlineData("cmbExchange", "3", "1003 1007")]
    [InlineData("cmbStatus", "Executed", "1002 1003")]
    [InlineData("txtSymbol", "infy", "1005 1006 1007")]
    [InlineData("txtExchOrdNo", "2005", "1005")]
    [InlineData("cmbOrderType", "2", "1002 1005 1007")]
    [InlineData("chkPos", "on", "1002")]
    [InlineData("chkSOR", "on", "1003")]
    [InlineData("chkSPOS", "on", "1004")]
    public void SubmitListsTheMatchingOrders(string field, string value, string orders)
    {
        var browser = new Browser("U1");
        // Product is posted as ALL each time, because the user's CNC default would otherwise drop
        // the MIS and NRML orders.
        browser.Post("cmbProductType", "ALL", field, value, "btnSubmit", "Submit");
        Assert.Equal(orders, string.Join(" ", browser.Orders.Keys));
    }

    [Fact]
    public void ScripLinkListsThatScripOnlyAndAnUnknownSegmentIsLogged()
    {
        var browser = new Browser("U1");
        browser.Get("OrderBook.aspx?SegId=3&Token=500325&ScripDesc=A AMP; B");
        Assert.Equal(new[] { "1003" }, browser.Orders.Keys);
        Assert.Contains("<option selected=\"selected\" value=\"3\">BSE</option>", browser.Html);
        Assert.Contains("<span id=\"lblDescription\">A &amp; B</span>", browser.Html);

        // Segment 9 is not in the exchange table, so the mapping throws; the page must still
        // answer 200 and log the method name.
        Assert.Equal(System.Net.HttpStatusCode.OK, browser.Get("OrderBook.aspx?SegId=9"));
        Assert.Contains("GetMappedMarketSegmentId", File.ReadAllText(Site.Root + "src/App_Data/ErrorLog.txt"));
    }
}
