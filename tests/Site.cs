/*
 * Test fixture that wipes earlier generated code, launches the start script and waits until
 * Home.aspx answers 200. It then acts as a browser: Create fetches the page, copies its hidden
 * postback fields, fills in the controls and posts back. Generated reads output files from the
 * site folder. Dispose kills the whole process tree that start launched.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

// Runs ./start (the SQL Server stand-in with stubs/schema.sql, fastcgi-mono-server4 and nginx) and drives
// the page at http://127.0.0.1:8080/Home.aspx as a browser would.
public sealed class Site : IDisposable
{
    public static readonly string Root = FindRoot();
    public static readonly string SiteDir = Path.Combine(Root, "src");
    readonly Process start;
    readonly HttpClient http = new() { BaseAddress = new Uri("http://127.0.0.1:8080/"), Timeout = TimeSpan.FromMinutes(2) };

    public Site()
    {
        // Deleting these folders means any file a test reads was written during this run.
        foreach (var dir in new[] { "BAL", "DAL", "TwoTier" })
            if (Directory.Exists(Path.Combine(SiteDir, dir))) Directory.Delete(Path.Combine(SiteDir, dir), true);
        start = Process.Start(Path.Combine(Root, "start"));
        var until = DateTime.Now.AddMinutes(4);
        while (true)
        {
            try
            {
                // Any status other than 200 simply loops again.
                if (http.GetAsync("Home.aspx").Result.StatusCode == HttpStatusCode.OK) break;
            }
            catch (AggregateException) when (DateTime.Now < until && !start.HasExited) { }
            if (DateTime.Now > until) throw new TimeoutException("The page did not come up.");
            Thread.Sleep(1000);
        }
    }

    public string Page() => http.GetStringAsync("Home.aspx").Result;

    // Chooses a table, types a class name, picks a tier (rbtn2 or rbtn3) and clicks Create.
    public (HttpStatusCode Status, string Html) Create(string table, string className, string tier)
    {
        string page = Page();
        // The hidden fields, such as the view state, must go back for the postback to be accepted.
        // The pattern expects the attributes in the order type, name, id, value, and their values
        // are HTML-decoded because the page encodes them.
        var form = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // A table name not in the drop-down leaves Groups[1].Value as "", which is then posted as
        // the selection.
        form["ddlTable"] = Regex.Match(page, "<option value=\"([^\"]+)\">" + table + "</option>").Groups[1].Value;
        form["txtClassName"] = className;
        form["a"] = tier;
        form["chkSave"] = form["chkUpdate"] = form["chkDelete"] = form["chkShow"] = "on";
        form["Button1"] = "Create";
        var response = http.PostAsync("Home.aspx", new FormUrlEncodedContent(form)).Result;
        return (response.StatusCode, response.Content.ReadAsStringAsync().Result);
    }

    public static string Generated(string path) => File.ReadAllText(Path.Combine(SiteDir, path));

    public void Dispose()
    {
        start.Kill(true);
        start.WaitForExit();
    }

    static string FindRoot()
    {
        // Walks up from the test binaries to the first folder that holds start. If none exists,
        // GetDirectoryName returns null at the filesystem root and Path.Combine throws.
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start"))) dir = Path.GetDirectoryName(dir)!;
        return dir;
    }
}
