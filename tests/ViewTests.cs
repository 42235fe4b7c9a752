/// <summary>
/// Checks the lists and rows a signed-in user sees, and that without sign-in no rows appear.
/// </summary>
[Collection("site")]
public class ViewTests
{
    [Fact]
    public void SignedInUserSeesTheFilterListsAndOnlyTheirOwnOrders()
    {
        var browser = new Browser("U1");
        var options = Regex.Matches(browser.Html, "<option[^>]*>([^<]+)</option>").Select(option => option.Groups[1].Value);
        Assert.Equal("ALL NSE NFO BSE ALL Pending Executed Cancelled Rejected ALL CNC MIS NRML ALL Regular Stop Loss", string.Join(" ", options));
        Assert.Contains("<option selected=\"selected\" value=\"CNC\">", browser.Html);
        // 1004 (NRML) and 1005 (MIS) are missing because the CNC default filters by product.
        Assert.Equal(new[] { "1001", "1002", "1003", "1006", "1007" }, browser.Orders.Keys);

        var nobody = new Browser();
        nobody.Get("OrderBook.aspx");
        Assert.Empty(nobody.Orders);
    }
}
