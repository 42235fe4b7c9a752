/// <summary>
/// Walks the desktop pin flow: no pin, a generated pin, a wrong pin, then the right one.
/// </summary>
[Collection("site")]
public class PinTests(Site site)
{
    [Fact]
    public void OnlyThePrintedPinCancelsTheSelectedOrder()
    {
        var browser = new Browser("U1");
        browser.Post("hidGatewayOrderNo", "1007", "btnAuth", "Authenticate");
        Assert.Contains("Please enter security pin.", browser.Html);
        browser.Post("__EVENTTARGET", "hpGenerateCipher");
        Assert.Matches("Generated on [\\d/]+ at [\\d:]+", browser.Html);
        string pin = site.Pin("U1");
        // Prefixing 0 makes a different string, so the exact comparison rejects it and the order
        // stays pending.
        browser.Post("hidGatewayOrderNo", "1007", "txtOtp", "0" + pin, "btnAuth", "Authenticate");
        Assert.Contains("Invalid security pin.", browser.Html);
        Assert.Equal("Pending", new Browser("U1").Orders["1007"]);
        browser.Post("hidGatewayOrderNo", "1007", "txtOtp", pin, "btnAuth", "Authenticate");
        Assert.Equal("Cancelled", new Browser("U1").Orders["1007"]);
    }
}
