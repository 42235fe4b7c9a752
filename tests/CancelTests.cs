/// <summary>
/// Drives order cancellation end to end against the running site. It covers the phone flow from row
/// link to confirm box to pin, the desktop flow by hidden gateway number, and the locked page of an
/// inactive user.
/// </summary>
[Collection("site")]
public class CancelTests(Site site)
{
    [Fact]
    public void MobileLinkShowsTheConfirmBoxWhereNoKeepsAndConfirmAsksForThePin()
    {
        var phone = new Browser("U1", phone: true);
        // &amp; is the markup's encoding of the link's &; 1002 is executed, so its row gets no
        // link.
        Assert.Contains("Type=C&amp;GWOrdNo=1006", phone.Html);
        Assert.DoesNotContain("GWOrdNo=1002", phone.Html);
        phone.Get("OrderBook.aspx?Type=C&GWOrdNo=1006");
        Assert.DoesNotContain("divOrderBook1", phone.Html);
        phone.Post("btnNo", "No");
        Assert.Equal("Pending", phone.Orders["1006"]);
        phone.Get("OrderBook.aspx?Type=C&GWOrdNo=1006");
        phone.Post("btnConfirm", "Confirm");
        // Confirm alone cancels nothing; a fresh browser reads the current order book.
        Assert.Equal("Pending", new Browser("U1").Orders["1006"]);
        phone.Post("__EVENTTARGET", "hpGenerateCipher");
        phone.Post("txtOtp", site.Pin("U1"), "btnAuth", "Authenticate");
        Assert.Equal("Cancelled", phone.Orders["1006"]);
    }

    [Fact]
    public void DesktopCancelsTheSelectedOrderOfTheUserOnly()
    {
        var browser = new Browser("U1");
        Assert.Contains("value=&#39;1001&#39;", browser.Html);
        // 2001 belongs to U2, so posting it as U1 must leave that order pending.
        browser.Post("hidGatewayOrderNo", "2001", "btnCancelOrders", "Cancel Order");
        browser.Post("hidGatewayOrderNo", "1001", "btnCancelOrders", "Cancel Order");
        Assert.Equal("Cancelled", new Browser("U1").Orders["1001"]);
        Assert.Equal("Pending", new Browser("U2").Orders["2001"]);
    }

    [Fact]
    public void InactiveUserCannotCancel()
    {
        var browser = new Browser("U2");
        Assert.Contains("disabled=\"disabled\" id=\"btnCancelOrders\"", browser.Html);
        // No row gets an onclick for an inactive user.
        Assert.DoesNotContain("onclick", browser.Html);
    }
}
