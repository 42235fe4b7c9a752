/*
 * Runs the site for the test collection and gives tests a cookie-keeping client. Site starts ./run
 * on port 8181, collects its standard output, and waits until the order book answers. Pin reads
 * the newest pin printed for a user from that output. Browser signs in through SignOn.axd, keeps
 * the last page, and posts it back with its hidden fields.
 */
using System.Diagnostics;
using System.Net;
using System.Text;

// Starts ./run on a port of its own for the tests, and stops it with its children at the end.
public class Site : IDisposable
{
    /// <summary>
    /// Four folder levels up from the test binary's folder.
    /// </summary>
    public static readonly string Root = AppContext.BaseDirectory + "../../../../";
    readonly StringBuilder output = new();
    readonly Process run = Process.Start(new ProcessStartInfo("bash", "run 8181") { WorkingDirectory = Root, RedirectStandardOutput = true });

    public Site()
    {
        run.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
        run.BeginOutputReadLine();
        // Polls once a second for up to 180 tries and ignores connection failures while the site
        // starts; after the last try the constructor returns without error.
        for (int i = 0; i < 180; i++, Thread.Sleep(1000))
            try
            {
                if (new Browser().Get("OrderBook.aspx") == HttpStatusCode.OK)
                    return;
            }
            catch (HttpRequestException) { }
    }

    // the last pin that the authentication stand-in printed for the user
    public string Pin(string userId)
    {
        // Waits a second so that the printed line has reached the output handler before it is
        // searched.
        Thread.Sleep(1000);
        lock (output)
            return Regex.Matches(output.ToString(), "pin for " + userId + ": (\\d+)").Last().Groups[1].Value;
    }

    public void Dispose() => run.Kill(true);
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

// A browser on the site: keeps its cookies and its page, and posts the page's form back.
public class Browser
{
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new() }) { BaseAddress = new("http://127.0.0.1:8181/") };
    public string Html, Path = "OrderBook.aspx";
    public HttpResponseMessage Response;

    public Browser(string userId = null, bool phone = false)
    {
        if (phone)
            client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (iPhone) Mobile");
        if (userId != null)
            Send(new(HttpMethod.Get, "SignOn.axd?UserId=" + userId));
    }

    public HttpStatusCode Get(string path) => Send(new(HttpMethod.Get, Path = path));

    public HttpStatusCode Post(params string[] fields)
    {
        // Carries every hidden input back with the post; the pattern needs the name before the
        // value within the tag.
        var form = Regex.Matches(Html, "<input type=\"hidden\"[^>]*? name=\"([^\"]+)\"[^>]*? value=\"([^\"]*)\"")
            .ToDictionary(field => field.Groups[1].Value, field => WebUtility.HtmlDecode(field.Groups[2].Value));
        // Fields alternate name and value, each pair overwriting or adding a form entry; an odd
        // count throws IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
            form[fields[i]] = fields[i + 1];
        return Send(new(HttpMethod.Post, Path) { Content = new FormUrlEncodedContent(form) });
    }

    HttpStatusCode Send(HttpRequestMessage request)
    {
        Response = client.Send(request);
        Html = Response.Content.ReadAsStringAsync().Result;
        return Response.StatusCode;
    }

    /// <summary>
    /// Maps each row's four-digit cell to the status later on the same line; a repeated number
    /// throws in ToDictionary.
    /// </summary>
    public Dictionary<string, string> Orders => Regex.Matches(Html, "<td>(\\d{4})</td>.*?(Pending|Executed|Cancelled|Rejected)</td>")
        .ToDictionary(row => row.Groups[1].Value, row => row.Groups[2].Value);
}
