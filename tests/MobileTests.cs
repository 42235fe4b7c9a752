/// <summary>
/// Checks the phone-only layout and the Back button's target.
/// </summary>
[Collection("site")]
public class MobileTests
{
    [Fact]
    public void PhoneGetsTheMenuTheNarrowGridAndTheEncodedError()
    {
        var phone = new Browser("U1", phone: true);
        phone.Get("OrderBook.aspx?LOGINALLOWEDERROR=<b>closed</b>");
        Assert.Contains("<h2>Reports</h2>", phone.Html);
        Assert.Contains("&lt;b&gt;closed&lt;/b&gt;", phone.Html);
        Assert.DoesNotContain("Exch. Order No</th>", phone.Html);
        // The SOR box is hidden on a phone and shown on a desktop.
        Assert.Contains("id=\"dvSOR\" style=\"display:none\"", phone.Html);

        Assert.Contains("id=\"dvSOR\" style=\"display\"", new Browser("U1").Html);
    }

    [Fact]
    public void BackGoesToTheGeneralMenu()
    {
        var browser = new Browser("U1");
        browser.Post("btnBack", "Back");
        Assert.Equal("/LBS/NetNetM.aspx?MenuId=506&Page=General", browser.Response.RequestMessage.RequestUri.PathAndQuery);
    }
}
