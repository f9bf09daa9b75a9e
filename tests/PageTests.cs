/*
 * End-to-end tests drive Home.aspx through one Site fixture shared by every test in the class, so
 * the generated folders are cleared only once and files pile up across tests. Each test posts a
 * table, class name and tier, then checks the returned grid cells and the generated source on
 * disk. Cells reads the grid from the HTML, and Method cuts one generated method out of a file.
 * Assertions match exact text fragments of the generated code, including its spacing and CRLF line
 * ends.
 */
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
        // Only options with numeric values count, and Assert.Equal compares the sequences in
        // order, so the table order in the drop-down is checked as well as the names.
        var tables = Regex.Matches(page, "<option value=\"\\d+\">(\\w+)</option>").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "Customers", "Products", "OrderLog" }, tables);
        Assert.Matches("<input id=\"rbtn3\" type=\"radio\" name=\"a\" value=\"rbtn3\" checked=\"checked\" />", page);
    }

    [Fact]
    public void ThreeTierWritesDalAndBalForTheChosenTable()
    {
        // An empty class name makes the page use Cls plus the table name, which gives
        // DAL/ClsCustomers.cs here.
        var (_, html) = site.Create("Customers", "", "rbtn3");
        Assert.Contains("alert('Classes Created Successfully...", html);
        Assert.Equal(new[] { "CustomerId", "Name", "City", "Active", "Joined", "Notes" }, Cells(html, "lblColName"));
        Assert.Equal(new[] { "int", "nvarchar", "varchar", "bit", "datetime", "ntext" }, Cells(html, "lblDataType"));
        Assert.Equal(new[] { "NO", "NO", "YES", "YES", "YES", "YES" }, Cells(html, "lblNullAble"));

        string dal = Site.Generated("DAL/ClsCustomers.cs");
        // The generated DAL file must begin with the whole text of Def.txt, read from the site
        // folder at test time.
        Assert.StartsWith(File.ReadAllText(Path.Combine(Site.SiteDir, "Def.txt")), dal);
        Assert.Contains("public class ClsCustomers: Connection", dal);
        foreach (var method in new[] { Method(dal, "Delete"), Method(dal, "Show") })
        {
            Assert.Contains("//CustomerIdis the primary key", method);
            Assert.Contains("parm[0]= new SqlParameter(\"@CustomerId\", Param.CustomerId);", method);
        }
        // Delete returns its first parameter, which is the key column here.
        Assert.Contains("return System.Convert.ToInt32(parm[0].Value);", Method(dal, "Delete"));

        string bal = Site.Generated("BAL/ClsCustomers.cs");
        Assert.Contains("namespace CmpName.ThreeTierStructure.BAL", bal);
        Assert.Contains("return CmpName.ThreeTierStructure.DAL.ClsCustomers.Delete(this);", bal);
        // The trailing \r\n checks that the property line ends right after the name, so the
        // generated file uses CRLF line ends.
        Assert.Contains(" public String Name\r\n", bal);
    }

    [Fact]
    public void TwoTierWritesThePropertyAndDataClasses()
    {
        var (_, html) = site.Create("Products", "Product", "rbtn2");
        Assert.Contains("alert('Classes Created Successfully...", html);
        Assert.Equal(new[] { "ProductId", "Code", "Stock", "Price", "Weight", "Description" }, Cells(html, "lblColName"));

        string code = Site.Generated("TwoTier/Product.cs");
        Assert.Contains("public class PrptProduct", code);
        Assert.Contains("public class Product: Connection", code);
        Assert.Contains("public static Int32 Save(PrptProduct Param)", code);
        foreach (var field in new[] { "Int32  _ProductId", "String  _Code", "Int16  _Stock", "Decimal  _Price", "Decimal  _Weight", "String  _Description" })
            Assert.Contains(field, code);
        Assert.Contains(" public Decimal Price\r\n", code);
        Assert.Contains("parm[0]= new SqlParameter(\"@ProductId\", Param.ProductId);", Method(code, "Delete"));
        Assert.Contains("return System.Convert.ToInt32(parm[0].Value);", Method(code, "Delete"));
        // Two-tier output goes only to TwoTier, so no file of this class name may appear in DAL.
        // DAL itself may already exist from other tests.
        Assert.False(File.Exists(Path.Combine(Site.SiteDir, "DAL", "Product.cs")));
    }

    [Fact]
    public void TheClassNameIsTypedOrMadeFromTheTableAndCannotLeaveTheFolder()
    {
        site.Create("Products", "", "rbtn3");
        Assert.Contains("public class ClsProducts: Connection", Site.Generated("DAL/ClsProducts.cs"));

        site.Create("Products", "ProductData", "rbtn3");
        Assert.Contains("public class ProductData: Connection", Site.Generated("DAL/ProductData.cs"));
        Assert.Contains("public class ProductData: Connection", Site.Generated("BAL/ProductData.cs"));

        // The class name ../x would place the file one level above DAL or BAL, at src/x.cs. The
        // page must refuse it with a non-OK status and must not write that file.
        var (status, html) = site.Create("Products", "../x", "rbtn3");
        Assert.Contains("Invalid class name.", html);
        Assert.DoesNotContain("Classes Created Successfully", html);
        Assert.NotEqual(System.Net.HttpStatusCode.OK, status);
        Assert.False(File.Exists(Path.Combine(Site.SiteDir, "x.cs")));
    }

    [Fact]
    public void ATableWithNoKeyIsDeletedAndShownByItsFirstColumn()
    {
        // OrderLog has no primary key, so Delete and Show fall back to its first column, LogId.
        site.Create("OrderLog", "", "rbtn3");
        string dal = Site.Generated("DAL/ClsOrderLog.cs");
        foreach (var method in new[] { Method(dal, "Delete"), Method(dal, "Show") })
        {
            Assert.Contains("//No Pk is set for the table named OrderLog", method);
            Assert.Contains("parm[0]= new SqlParameter(\"@LogId\", Param.LogId);", method);
        }
        Assert.Contains("return System.Convert.ToInt32(parm[0].Value);", Method(dal, "Delete"));

        string bal = Site.Generated("BAL/ClsOrderLog.cs");
        foreach (var member in new[] { "Int16  _Quantity", " public Int16 Quantity\r\n", "Decimal  _Amount", " public Decimal Amount\r\n" })
            Assert.Contains(member, bal);
    }

    /// <summary>
    /// Collects the text of each GridView1 span whose id contains the label, in page order.
    /// [^&lt;]* means an empty cell gives "" rather than being skipped.
    /// </summary>
    static string[] Cells(string html, string label) =>
        Regex.Matches(html, "id=\"GridView1_[^\"]*" + label + "[^\"]*\">([^<]*)</span>").Select(m => m.Groups[1].Value).ToArray();

    // The generated method from its header to the next method's header.
    static string Method(string code, string name)
    {
        // The slice starts at the first " name(" and runs to the next "public static", or to the
        // end of the file for the last method. A name that is not found gives -1, and IndexOf then
        // throws ArgumentOutOfRangeException instead of failing an assertion.
        int start = code.IndexOf(" " + name + "(");
        int end = code.IndexOf("public static", start);
        return code.Substring(start, (end < 0 ? code.Length : end) - start);
    }
}
