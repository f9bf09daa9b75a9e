/*
 * Generates C# data-access source files from the schema of a SQL Server table picked on the page.
 * On first load the table dropdown is filled from sys.tables. On a button click, the selected
 * table's columns go into the ds field and its first primary key column goes into view state. Then
 * either a DAL and a BAL class or a single two-tier file is written under the page's folder, with
 * each generator building its text in a StringBuilder from ds.Tables[0], ViewState["ClassName"]
 * and ViewState["pk"], so ColumnName and PK_ColumnName must run before any of them. The shared
 * connection is opened in Page_Load and closed in Page_Unload, and the text of Def.txt, read on
 * every request, heads the DAL and two-tier files.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Text;
namespace ASP {
public partial class Home : System.Web.UI.Page
{
    /// <summary>
    /// Opened in Page_Load and used by every query in the request; each request gets a new page
    /// object and so a new connection object.
    /// </summary>
    SqlConnection con = new SqlConnection();
    /// <summary>
    /// Holds the column list of the chosen table after ColumnName runs; every generator reads
    /// ds.Tables[0], one row per column with column_name, data_type and is_nullable.
    /// </summary>
    DataSet ds=new DataSet();
    /// <summary>
    /// Filled by PK_ColumnName with the key column rows; kept apart from ds because a second Fill
    /// into ds would target the same default table and mix key rows into the column list.
    /// </summary>
    DataSet ds1 = new DataSet();
    /// <summary>
    /// Text of Def.txt, written first in the DAL and two-tier output; as a page field it does not
    /// survive between requests, so each Page_Load reloads it.
    /// </summary>
    public string read;
   
   

    /// <summary>
    /// Runs on every request, postbacks included: the file read and the connection open happen each
    /// time because neither field outlives a request, while the dropdown is bound only on the first
    /// load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Server.MapPath resolves Def.txt against the folder of the requested page; a missing file
        // throws here, before the connection is touched.
        StreamReader sr = new StreamReader(Server.MapPath("Def.txt"));
        read = sr.ReadToEnd();
        sr.Close();
        // The connection opens on every request, is used by each query in the page and is closed
        // in Page_Unload. The state check avoids opening twice if Page_Load is reached with the
        // connection already open.
        con.ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["con"].ToString();
        if (con.State == ConnectionState.Closed)
            con.Open();
        // Items bound on the first load come back through view state on postbacks; binding again
        // here would reset the user's table choice before Button1_Click reads it. The three-tier
        // option is checked by default only on that first load.
        if (!Page.IsPostBack)
        {
           
            TableName();
            rbtn3.Checked=true;
        }

    }
    /// <summary>
    /// Closes the connection opened in Page_Load, after the page has rendered.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        con.Close();
    }
    /// <summary>
    /// Makes BAL and DAL folders beside the page; Directory.CreateDirectory leaves an existing
    /// folder and its files in place, so repeated clicks only ensure the folders exist.
    /// </summary>
    private void CreateDirectory()
    {
        Directory.CreateDirectory(MapPath(".") + "\\BAL");
        Directory.CreateDirectory(MapPath(".") + "\\DAL");
       
    }
    /// <summary>
    /// Returns the absolute path of the generated file, the class name from view state plus .cs
    /// inside dirpath, and throws ArgumentException when that path would fall outside dirpath.
    /// ViewState["ClassName"] must be set first, as Button1_Click does.
    /// </summary>
    private string ClassFilePath(string dirpath)
    {
        // Both paths are made absolute before comparing, so a class name such as "..\x" that
        // resolves outside the folder fails the prefix test. The trailing separator stops a
        // sibling folder like "DAL2" from matching "DAL".
        string baseDir = Path.GetFullPath(dirpath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // Example: for dirpath C:\site\DAL and class name ClsOrders this yields
        // C:\site\DAL\ClsOrders.cs; a name of ..\x resolves to C:\site\x.cs, which lacks the
        // C:\site\DAL\ prefix and is refused below.
        string filePath = Path.GetFullPath(Path.Combine(baseDir, ViewState["ClassName"].ToString() + ".cs"));
        if (!filePath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException("Invalid class name.");
        }
        return filePath;
    }
    /// <summary>
    /// Registers an alert that runs when the response loads in the browser; because the key is
    /// "alert", a second registration in the same request is not added.
    /// </summary>
    private void MsgBox()
    {
        string scrp ="<script language='javascript' type='text/javascript'> alert('Classes Created Successfully...Close the explorer and Refresh the soltion To Get the Files ');</script> ";
        Page.RegisterStartupScript("alert", scrp); 

    }

  
    /// <summary>
    /// Fills ddlTable with each database name from master..sysdatabases, using dbid as the value,
    /// replacing whatever items were bound before.
    /// </summary>
    private void databasename()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "select name,dbid from master..sysdatabases";
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Connection = con;
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlTable.DataSource = ds.Tables[0];
        ddlTable.DataTextField = "name";
        ddlTable.DataValueField = "dbid";
        ddlTable.DataBind();
    }
    /// <summary>
    /// Fills ddlTable with the tables of the connection's database from sys.tables: the text is the
    /// table name and the value its object_id. Later queries use the text, not the value.
    /// </summary>
    private void TableName()
    {
        SqlCommand cmd = new SqlCommand();
        cmd.CommandText = "select * from sys.tables";
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Connection = con;
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        ddlTable.DataSource = ds.Tables[0];
        ddlTable.DataTextField = "name";
        ddlTable.DataValueField = "object_id";
        ddlTable.DataBind();
    }
      
    /// <summary>
    /// Loads the column rows of the selected table into the ds field and shows them in GridView1.
    /// The table name goes in as a parameter, so it is sent as a value rather than as part of the
    /// SQL text.
    /// </summary>
    private void ColumnName()
    {
        SqlCommand cmd = new SqlCommand();
        // The order of these rows fixes the order of fields, properties and SqlParameter indexes
        // in all generated code; the query has no ORDER BY, so it is whatever order the view
        // returns.
        cmd.CommandText = " select column_name,data_type,is_nullable from information_Schema.columns where table_name=@table_name";
        cmd.Parameters.AddWithValue("@table_name", ddlTable.SelectedItem.Text);
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Connection = con;
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        // Fills the field, not a local, because DAL, BAL and TwoTier read ds.Tables[0] later in
        // the same request.
        da.Fill(ds);
        GridView1.DataSource = ds;
        GridView1.DataBind();
    }

    /// <summary>
    /// Finds the primary key column of the selected table and stores it in ViewState["pk"], or an
    /// empty string when none is found; the generators test that value to choose how Update, Delete
    /// and Show are written.
    /// </summary>
    private void PK_ColumnName()
    {
        SqlCommand cmd = new SqlCommand();
        // The view also lists foreign key, unique and check constraint columns, so only the rows of
        // the table's primary key constraint are read.
        cmd.CommandText = "select * from   INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE  where  table_name=@table_name and constraint_name in (select constraint_name from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where table_name=@table_name and constraint_type='PRIMARY KEY')";
        cmd.Parameters.AddWithValue("@table_name", ddlTable.SelectedItem.Text);
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.Connection = con;
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        da.Fill(ds1);
        // A count of zero means no primary key constraint was found under that table name.
        if (ds1.Tables[0].Rows.Count > 0)
        {
            // Only the first key column is kept. A table with a composite key yields just one
            // column name here. The order of the view's rows decides which one.
            ViewState["pk"] = ds1.Tables[0].Rows[0]["column_name"].ToString();
        }
        else
        {
            // An empty string rather than null, so the generators' ViewState["pk"].ToString() ==
            // "" test can run; a null entry would make ToString throw.
            ViewState["pk"] ="";
        }
    }
    /// <summary>
    /// Handles the generate button in a fixed order: folders, then the class name, then the two
    /// schema queries, then the writers for the chosen layout. The order matters because
    /// ClassFilePath and every generator read ViewState["ClassName"], ds and ViewState["pk"].
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        CreateDirectory();
        // An empty text box gives a name built from the table, for example table Orders gives
        // ClsOrders; otherwise the typed text is used as it stands, and only ClassFilePath checks
        // it.
        if (txtClassName.Text == "")
        {
            ViewState["ClassName"] = "Cls" + ddlTable.SelectedItem.Text;
        }
        else
        {
            ViewState["ClassName"] = txtClassName.Text;
        }
        ColumnName();
        PK_ColumnName();

        // rbtn3 writes DAL\name.cs and BAL\name.cs, while rbtn2 writes one TwoTier\name.cs. With
        // neither checked, the queries still run, but no file is written and no alert is shown.
        if (rbtn3.Checked == true)
        {
            DAL();
            BAL();
            MsgBox();
        }
        else if(rbtn2.Checked==true)
        {
            TwoTier();
            MsgBox();
        }

    }

    /// <summary>
    /// Writes the DAL class: static Save, Update, Delete and Show methods that take the matching
    /// BAL object and pass its properties as stored procedure parameters through SqlHelper. The
    /// text is built with CRLF line endings and saved to DAL\ClassName.cs.
    /// </summary>
    private void DAL()
    {
        StringBuilder sb = new StringBuilder();
        // The Def.txt text opens the file, ahead of the header region and the namespace.
        sb.Append(read + "\r\n");
        sb.Append("#region CopyRight\r\n");
        sb.Append("//************************************************************\r\n");
        // The header line carries the day, month and year of generation as plain numbers without
        // zero padding.
        sb.Append("//***Created by Priralio  on  " + System.DateTime.Now.Day + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Year + " (dd/mm/yyyy)***************\r\n");
        sb.Append("//************************************************************\r\n");
        sb.Append(" #endregion\r\n");
        sb.Append("namespace CmpName.ThreeTierStructure.DAL  \r\n");
        sb.Append("{\r\n ");
        // The class name comes straight from view state; the BAL class gets the same name in its
        // own namespace, which is why the parameter types below are fully qualified.
        sb.Append("public class " + ViewState["ClassName"].ToString() + ": Connection  \r\n");
        sb.Append("{\r\n ");
        //save method start
        sb.Append("   public static Int32  Save(CmpName.ThreeTierStructure.BAL." + ViewState["ClassName"].ToString() + " Param)\r\n");
        sb.Append("   {\r\n");
        // Example: for a table with columns Id, Name and Age this emits new SqlParameter[3], then
        // parm[0] to parm[2] named @Id, @Name and @Age with the values Param.Id, Param.Name and
        // Param.Age.
        sb.Append("        SqlParameter[] parm = new SqlParameter[" + ds.Tables[0].Rows.Count + "];\r\n");
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            sb.Append("        parm[" + i + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[i]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[i]["column_name"].ToString() + ");\r\n");
            // Only at the last column are the InputOutput direction, the spInsert call and the
            // return emitted, so the three-column example returns parm[2].Value. With no column
            // rows, nothing after the array declaration is emitted.
            if (i == ds.Tables[0].Rows.Count - 1)
            {
                sb.Append("        parm[" + i + "].Direction = ParameterDirection.InputOutput;\r\n");
                sb.Append("        SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spInsert" + char.ConvertFromUtf32(34) + ", parm);\r\n");
                sb.Append("        return System.Convert.ToInt32(parm[" + (ds.Tables[0].Rows.Count - 1) + "].Value);\r\n");

            }
        }
        sb.Append(" }\r\n");     //save method end

        //update method start
        sb.Append("   public static Int32 Update(CmpName.ThreeTierStructure.BAL." + ViewState["ClassName"].ToString() + " Param)\r\n");
        sb.Append("   {\r\n");
        // The key only decides which comment line is emitted; Update still sends every column, as
        // Save does, but calls spUpdate.
        if (ViewState["pk"].ToString() == "")
        {
            sb.Append("//No Pk is set for the table named " + ddlTable.SelectedItem.Text + " \r\n");
        }
        else
        {
            sb.Append("    //" + ViewState["pk"].ToString() + "is the primary key in the Table .Use this to update  table \r\n");
        }
        sb.Append("        SqlParameter[] parm = new SqlParameter[" + ds.Tables[0].Rows.Count + "];\r\n");
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            sb.Append("        parm[" + i + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[i]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[i]["column_name"].ToString() + ");\r\n");
            if (i == ds.Tables[0].Rows.Count - 1)
            {
                sb.Append("        parm[" + i + "].Direction = ParameterDirection.InputOutput;\r\n");
                sb.Append("        SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spUpdate" + char.ConvertFromUtf32(34) + ", parm);\r\n");
                sb.Append("        return System.Convert.ToInt32(parm[" + (ds.Tables[0].Rows.Count - 1) + "].Value);\r\n");

            }
        }
        sb.Append("  }\r\n");  //update method end

        //Delete method start
        sb.Append("   public static Int32 Delete(CmpName.ThreeTierStructure.BAL." + ViewState["ClassName"].ToString() + " Param)\r\n");
        sb.Append("   {\r\n");
        // Delete sends one parameter: the key column when ViewState["pk"] is set, otherwise the
        // first column row of ds. Rows[0] throws if the column query returned no rows.
        if (ViewState["pk"].ToString() == "")
        {                
             sb.Append("        //No Pk is set for the table named " + ddlTable.SelectedItem.Text + " \r\n");
             sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
             sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[0]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[0]["column_name"].ToString() + ");\r\n");
                 
        }
        else
        {
            sb.Append("        //" + ViewState["pk"].ToString() + "is the primary key in the Table .Use this to Delete  table \r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
            sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ViewState["pk"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ViewState["pk"].ToString() + ");\r\n");
                
        }
        sb.Append("        SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spDelete" + char.ConvertFromUtf32(34) + ", parm);\r\n");
        // The generated parm array has one element, the column Delete sends.
        sb.Append("        return System.Convert.ToInt32(parm[0].Value);\r\n");
        sb.Append("}\r\n");
        //delete method end

        //show method start
        sb.Append("   public static DataSet Show(CmpName.ThreeTierStructure.BAL." + ViewState["ClassName"].ToString() + " Param)\r\n");
        sb.Append("   {\r\n");
        // Show makes the same choice as Delete, one parameter from the key or from the first
        // column, and returns the value assigned from SqlHelper.ExecuteDataset for spGetData.
        if (ViewState["pk"].ToString() == "")
        {
            sb.Append("       //No Pk is set for the table named " + ddlTable.SelectedItem.Text + " \r\n");
            // This ds is a local inside the generated text and has no link to the page's ds field.
            sb.Append("        DataSet ds;\r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
           
                sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[0]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[0]["column_name"].ToString() + ");\r\n");
                
            
        }
        else
        {
            sb.Append("       //" + ViewState["pk"].ToString() + "is the primary key in the Table .Use this to Fetch  table \r\n");
            sb.Append("        DataSet ds;\r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
                sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ViewState["pk"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ViewState["pk"].ToString() + ");\r\n");
                
            
}
        sb.Append("        ds =SqlHelper.ExecuteDataset(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spGetData" + char.ConvertFromUtf32(34) + ", parm);\r\n");
        sb.Append("        return  ds;\r\n");
        sb.Append("  }\r\n");//show method ends

        // These two braces close the generated class and namespace.
        sb.Append("}\r\n");
        sb.Append("}\r\n");

        String dirpath = Server.MapPath("DAL");
        // StreamWriter replaces any file already at the path, so generating again with the same
        // class name overwrites the earlier output; ClassFilePath may throw before any file is
        // opened.
        StreamWriter sw = new StreamWriter(ClassFilePath(dirpath));
        sw.WriteLine(sb.ToString());
        sw.Close();
    }
    /// <summary>
    /// Writes the BAL class into BAL\ClassName.cs: one field and one public property per column,
    /// plus instance Save, Update, Delete and Show methods that hand this to the DAL class of the
    /// same name.
    /// </summary>
    private void BAL()
    {
        StringBuilder sb = new StringBuilder();
        // Unlike the DAL and two-tier files, this file starts with its own using lines instead of
        // the Def.txt text.
        sb.Append("  using System;\r\n");
        sb.Append("  using System.Data;\r\n");
        sb.Append("  using System.Data.SqlClient;\r\n");
        sb.Append("  using CmpName.ConnectionClass; \r\n");
        sb.Append("#region CopyRight\r\n");
        sb.Append("//************************************************************\r\n");
        sb.Append("//***Created by Priralio  on  " + System.DateTime.Now.Day + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Year + " (dd/mm/yyyy)***************\r\n");
        sb.Append("//************************************************************\r\n");
        sb.Append(" #endregion\r\n");
        sb.Append("namespace CmpName.ThreeTierStructure.BAL  \r\n");
        sb.Append("{\r\n ");
        sb.Append("public class " + ViewState["ClassName"].ToString() + ": Connection  \r\n");
        sb.Append("{\r\n ");
        //variable declaration
        string column_name = "";
        string data_type = "";
        // The first pass declares the underscore backing fields and the second pass writes the
        // properties that read and write them; both walk the ds rows in the same order.
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {

            column_name = ds.Tables[0].Rows[i]["column_name"].ToString();
            data_type = ds.Tables[0].Rows[i]["data_type"].ToString();
            // Type names are compared exactly and are case-sensitive. Any data_type not listed
            // gets no field.
            if (data_type == "int" || data_type == "bit")
            {
                sb.Append("   Int32  _" + column_name + ";\r\n ");
            }
            else if (data_type == "Smallint" || data_type == "smallint")
            {
                sb.Append("   Int16  _" + column_name + ";\r\n ");
            }
            else if (data_type == "nvarchar" || data_type == "varchar")
            {
                // Fields for varchar and nvarchar start as String.Empty; fields for char, text and
                // ntext get no initializer, so they start as null.
                sb.Append("   String  _" + column_name + "=String.Empty;\r\n ");

            }
            else if (data_type == "numeric" || data_type == "money")
            {
                // Example: a column Price of type money becomes the field "Decimal _Price;" here
                // and the property "public Decimal Price" in the second loop.
                sb.Append("   Decimal  _" + column_name + ";\r\n ");

            }
            else if (data_type == "datetime")
            {
                sb.Append("   DateTime  _" + column_name + ";\r\n ");

            }
            else if (data_type == "char")
            {
                sb.Append("   String  _" + column_name + ";\r\n ");

            }
            else if (data_type == "ntext" || data_type == "text")
            {
                sb.Append("   String  _" + column_name + ";\r\n ");

            }
        }

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            string column_name1 = "";
            string data_type1 = "";
            column_name1 = ds.Tables[0].Rows[i]["column_name"].ToString();
            data_type1 = ds.Tables[0].Rows[i]["data_type"].ToString();
            // Uses the same type tests as the field loop, so each property type matches its field.
            if (data_type1 == "int" || data_type1 == "bit")
            {
                sb.Append(" public Int32 " + column_name1 + "\r\n ");

            }
            else if (data_type1 == "Smallint" || data_type1 == "smallint")
            {
                sb.Append(" public Int16 " + column_name1 + "\r\n ");
            }
            else if (data_type1 == "nvarchar" || data_type1 == "varchar")
            {
                sb.Append(" public String " + column_name1 + "\r\n ");


            }
            else if (data_type1 == "numeric" || data_type1 == "money")
            {
                sb.Append(" public Decimal " + column_name1+ "\r\n ");


            }
            else if (data_type1 == "datetime")
            {
                sb.Append(" public DateTime " + column_name1+ "\r\n ");


            }
            else if (data_type1 == "char")
            {
                sb.Append(" public String " + column_name1 + "\r\n ");


            }
            else if (data_type1 == "ntext" || data_type1 == "text")
            {
                sb.Append(" public String " + column_name1 + "\r\n ");


            }
            // The get/set body is appended for every row, after whatever header line the type test
            // above wrote.
            sb.Append(" {\r\n ");
            sb.Append("  get\r\n ");
            sb.Append("     {\r\n ");
            sb.Append("          return  _" + column_name1 + ";\r\n ");
            sb.Append("     }\r\n ");
            sb.Append("  set\r\n");
            sb.Append("     {\r\n ");
            sb.Append("          _" + column_name1 + "=value;\r\n ");
            sb.Append("    }\r\n ");
            sb.Append(" }\r\n ");

        }

        // Each instance method forwards to the static DAL method of the same name with this as
        // Param; for class ClsOrders, order.Save() calls the DAL ClsOrders.Save(order).
        sb.Append("     public  Int32  Save()\r\n");
        sb.Append("     {\r\n");
        sb.Append("       return CmpName.ThreeTierStructure.DAL." + ViewState["ClassName"].ToString() + ".Save(this);  \r\n");
        sb.Append("     }\r\n");

        sb.Append("     public  Int32  Update()\r\n");
        sb.Append("     {\r\n");
        sb.Append("       return CmpName.ThreeTierStructure.DAL." + ViewState["ClassName"].ToString() + ".Update(this);  \r\n");
        sb.Append("     }\r\n");


        sb.Append("     public  Int32  Delete()\r\n");
        sb.Append("     {\r\n");
        sb.Append("       return CmpName.ThreeTierStructure.DAL." + ViewState["ClassName"].ToString() + ".Delete(this);  \r\n");
        sb.Append("     }\r\n");
        sb.Append("     public  DataSet  Show()\r\n");
        sb.Append("     {\r\n");
        sb.Append("       return CmpName.ThreeTierStructure.DAL." + ViewState["ClassName"].ToString() + ".Show(this);  \r\n");
        sb.Append("     }\r\n");
        sb.Append("}\r\n");
        sb.Append("}\r\n");
        // The same path check and overwrite behaviour apply as for the DAL file.
        String dirpath = Server.MapPath("BAL");
        StreamWriter sw = new StreamWriter(ClassFilePath(dirpath));
        sw.WriteLine(sb.ToString());
        sw.Close();
    }


    /// <summary>
    /// Writes both tiers into one file, TwoTier\ClassName.cs: a property class named Prpt plus the
    /// class name, followed by a class with the class name that holds static Save, Update, Delete
    /// and Show methods taking that property class.
    /// </summary>
    private void TwoTier()
    {
        // CreateDirectory in Button1_Click makes only BAL and DAL, so the TwoTier folder is
        // created here, before the file is opened at the end.
        Directory.CreateDirectory(MapPath(".") + "\\TwoTier");
        StringBuilder sb = new StringBuilder();
        sb.Append(read + "\r\n");
        sb.Append("#region CopyRight\r\n");
        sb.Append("//************************************************************\r\n");
        sb.Append("//***Created by Priralio  on  " + System.DateTime.Now.Day + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Year + " (dd/mm/yyyy)***************\r\n");
        sb.Append("//************************************************************\r\n");
        sb.Append(" #endregion\r\n");
        sb.Append("namespace CmpName.TwoTierStructure  \r\n");
        sb.Append("{\r\n ");

        //now commencing property class
        string class1 = "Prpt" + ViewState["ClassName"].ToString();
        // class1, for example PrptClsOrders for class ClsOrders, names the property class and is
        // the parameter type of every static method below.
        sb.Append("public class " + class1 + " \r\n");
        sb.Append("{\r\n ");
        {

            //------------------- variable declaration for property class-----------

            string column_name = "";
            string data_type = "";
            // Field and property generation matches BAL, but this class has no base class and no
            // instance Save, Update, Delete or Show methods.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {

                column_name = ds.Tables[0].Rows[i]["column_name"].ToString();
                data_type = ds.Tables[0].Rows[i]["data_type"].ToString();
                if (data_type == "int" || data_type == "bit")
                {
                    sb.Append("   Int32  _" + column_name + ";\r\n ");
                }
                else if (data_type == "Smallint" || data_type == "smallint")
                {
                    sb.Append("   Int16  _" + column_name + ";\r\n ");

                }
                else if (data_type == "nvarchar" || data_type == "varchar")
                {
                    sb.Append("   String  _" + column_name + "=String.Empty;\r\n ");

                }
                else if (data_type == "numeric" || data_type == "money")
                {
                    sb.Append("   Decimal  _" + column_name + ";\r\n ");

                }
                else if (data_type == "datetime")
                {
                    sb.Append("   DateTime  _" + column_name + ";\r\n ");

                }
                else if (data_type == "char")
                {
                    sb.Append("   String  _" + column_name + ";\r\n ");

                }
                else if (data_type == "ntext" || data_type == "text")
                {
                    sb.Append("   String  _" + column_name + ";\r\n ");

                }
            }

            //now commencing property class


            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                string column_name1 = "";
                string data_type1 = "";
                column_name1 = ds.Tables[0].Rows[i]["column_name"].ToString();
                data_type1 = ds.Tables[0].Rows[i]["data_type"].ToString();
                if (data_type1 == "int" || data_type1 == "bit")
                {
                    sb.Append(" public Int32 " + column_name1 + "\r\n ");

                }
                else if (data_type1 == "Smallint" || data_type1 == "smallint")
                {
                    sb.Append(" public Int16 " + column_name1 + "\r\n ");

                }
                else if (data_type1 == "nvarchar" || data_type1 == "varchar")
                {
                    sb.Append(" public String " + column_name1 + "\r\n ");


                }
                else if (data_type1 == "numeric" || data_type1 == "money")
                {
                    sb.Append(" public Decimal " + column_name1 + "\r\n ");


                }
                else if (data_type1 == "datetime")
                {
                    sb.Append(" public DateTime " + column_name1 + "\r\n ");


                }
                else if (data_type1 == "char")
                {
                    sb.Append(" public String " + column_name1 + "\r\n ");


                }
                else if (data_type1 == "ntext" || data_type1 == "text")
                {
                    sb.Append(" public String " + column_name1 + "\r\n ");

                }
                sb.Append(" {\r\n ");
                sb.Append("  get\r\n ");
                sb.Append("     {\r\n ");
                sb.Append("          return  _" + column_name1 + ";\r\n ");
                sb.Append("     }\r\n ");
                sb.Append("  set\r\n");
                sb.Append("     {\r\n ");
                sb.Append("          _" + column_name1 + "=value;\r\n ");
                sb.Append("    }\r\n ");
                sb.Append(" }\r\n ");

            }
        
        // Closes the property class; the extra braces around this section only form a block scope
        // in this method and emit nothing.
        sb.Append("}\r\n ");
            //--------------------ends proper class ------------------------
        }
        // Derives from Connection as the DAL class does; its methods match the DAL ones except
        // that Param has the Prpt type instead of a BAL type.
        sb.Append("public class " + ViewState["ClassName"].ToString() + ": Connection \r\n");
        sb.Append("{\r\n ");
        //save method start
        sb.Append("   public static Int32 Save(" + class1 + " Param)\r\n");
        sb.Append("   {\r\n");
        sb.Append("        SqlParameter[] parm = new SqlParameter[" + ds.Tables[0].Rows.Count + "];\r\n");
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            sb.Append("        parm[" + i + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[i]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[i]["column_name"].ToString() + ");\r\n");
            // As in DAL, the last column's parameter is InputOutput and its value is returned:
            // four columns give a return of parm[3].Value.
            if (i == ds.Tables[0].Rows.Count - 1)
            {
                sb.Append("        parm[" + i + "].Direction = ParameterDirection.InputOutput;\r\n");
                sb.Append("        SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spInsert" + char.ConvertFromUtf32(34) + ", parm);\r\n");
                sb.Append("        return System.Convert.ToInt32(parm[" + (ds.Tables[0].Rows.Count - 1) + "].Value);\r\n");

            }
        }
        sb.Append(" }\r\n");//save method end

        //update method start
        sb.Append("   public static Int32 Update(" + class1 + " Param)\r\n");
        sb.Append("   {\r\n");
        if (ViewState["pk"].ToString() == "")
        {
            sb.Append("//No Pk is set for the table named " + ddlTable.SelectedItem.Text + " \r\n");
        }
        else
        {
            sb.Append("    //" + ViewState["pk"].ToString() + "is the primary key in the Table .Use this to update  table \r\n");
        }
        sb.Append("        SqlParameter[] parm = new SqlParameter[" + ds.Tables[0].Rows.Count + "];\r\n");
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            sb.Append("        parm[" + i + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[i]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[i]["column_name"].ToString() + ");\r\n");
            if (i == ds.Tables[0].Rows.Count - 1)
            {
                sb.Append("        parm[" + i + "].Direction = ParameterDirection.InputOutput;\r\n");
                sb.Append("        SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spUpdate" + char.ConvertFromUtf32(34) + ", parm);\r\n");
                sb.Append("        return System.Convert.ToInt32(parm[" + (ds.Tables[0].Rows.Count - 1) + "].Value);\r\n");

            }
        }
        sb.Append("  }\r\n");  //update method end

        //Delete method start
        sb.Append("   public static Int32 Delete(" + class1 + " Param)\r\n");
        sb.Append("   {\r\n");
        // With no key, the first column row of ds supplies the single parameter, as in the DAL
        // Delete.
        if (ViewState["pk"].ToString() == "")
        {
            sb.Append("        //No Pk is set for the table named " + ddlTable.SelectedItem.Text + " \r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
            sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[0]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[0]["column_name"].ToString() + ");\r\n");

        }
        else
        {
            sb.Append("        //" + ViewState["pk"].ToString() + "is the primary key in the Table .Use this to Delete  table \r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
            sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ViewState["pk"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ViewState["pk"].ToString() + ");\r\n");

        }
       
        sb.Append("        SqlHelper.ExecuteNonQuery(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spDelete" + char.ConvertFromUtf32(34) + ", parm);\r\n");
        // The generated array has one element, so index 0 is the only value to read back.
        sb.Append("        return System.Convert.ToInt32(parm[0].Value);\r\n");
        sb.Append("}\r\n");
        //delete method end

        //show method start
        sb.Append("   public static DataSet Show(" + class1 + " Param)\r\n");
        sb.Append("   {\r\n");
        if (ViewState["pk"].ToString() == "")
        {
            sb.Append("       //No Pk is set for the table named " + ddlTable.SelectedItem.Text + " \r\n");
            sb.Append("        DataSet ds;\r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");

            sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ds.Tables[0].Rows[0]["column_name"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ds.Tables[0].Rows[0]["column_name"].ToString() + ");\r\n");


        }
        else
        {
            sb.Append("       //" + ViewState["pk"].ToString() + "is the primary key in the Table .Use this to Fetch  table \r\n");
            sb.Append("        DataSet ds;\r\n");
            sb.Append("        SqlParameter[] parm = new SqlParameter[" + 1 + "];\r\n");
            sb.Append("        parm[" + 0 + "]= new SqlParameter(" + char.ConvertFromUtf32(34) + "@" + ViewState["pk"].ToString() + char.ConvertFromUtf32(34) + ", Param." + ViewState["pk"].ToString() + ");\r\n");


        }
        // spGetData is called with the one parameter built above.
        sb.Append("        ds =SqlHelper.ExecuteDataset(ConnectionString, System.Data.CommandType.StoredProcedure," + char.ConvertFromUtf32(34) + "spGetData" + char.ConvertFromUtf32(34) + ", parm);\r\n");
        sb.Append("        return  ds;\r\n");
        sb.Append("  }\r\n");//show method ends

        sb.Append("}\r\n");
        sb.Append("}\r\n");

        String dirpath = Server.MapPath("TwoTier");
        // An existing two-tier file with the same class name is replaced.
        StreamWriter sw = new StreamWriter(ClassFilePath(dirpath));
        sw.WriteLine(sb.ToString());
        sw.Close();
    }
}
}
