using System.Text.RegularExpressions;
using Xunit;

public class PageTests : IClassFixture<Site>
{
    readonly Site site;

    public PageTests(Site site) => this.site = site;

    [Fact]
    public void OpeningThePageListsTheTablesWithThreeTierSelected()
    {
        string page = site.Page();
        var tables = Regex.Matches(page, "<option value=\"\\d+\">(\\w+)</option>").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "Customers", "Products", "OrderLog" }, tables);
        Assert.Matches("<input id=\"rbtn3\" type=\"radio\" name=\"a\" value=\"rbtn3\" checked=\"checked\" />", page);
    }
}
