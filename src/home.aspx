<%@ Page Language="C#" AutoEventWireup="true" CodeFile="home.aspx.cs" Inherits="Home" EnableSessionState ="True" %>
<%@ Import Namespace ="System.Data.SqlClient" %>
<%@ Import Namespace ="System.Data" %>
<%@ Import Namespace ="System.IO" %>
<%@ Import Namespace ="System.Xml" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml">
    <head runat="server">
        <title>Untitled Page</title>
    </head>
    <body>
        <form id="form1" runat="server">
            <div>
                &nbsp;&nbsp;&nbsp;
                <asp:Label ID="Label1" runat="server" Font-Bold="True" Font-Names="Arial" Font-Size="12pt"
                    Text="Table :"></asp:Label>
                <asp:DropDownList ID="ddlTable" runat="server" >
                </asp:DropDownList>
                &nbsp;&nbsp;&nbsp;&nbsp;
                <asp:CheckBox ID="chkSave" runat="server" BorderStyle="Inset" Checked="True" Text="Save"
                    Width="58px" Font-Italic="False" />
                <asp:TextBox ID="txtClassName" runat="server"></asp:TextBox>
                &nbsp;&nbsp;<br />
                <br />
                <asp:CheckBox ID="chkUpdate" runat="server" BorderStyle="Inset" Checked="True" Text="Update"
                    Width="75px" />
                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;
                <asp:RadioButton ID="rbtn2" runat="server" Checked="True" GroupName="1" Text="Create 2 Tier" />
                <br />
                <br />
                <asp:CheckBox ID="chkDelete" runat="server" BorderStyle="Inset" Checked="True" Text="Delete"
                    Width="65px" />
                &nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<asp:RadioButton ID="rbtn3" runat="server" GroupName="1"
                    Text="Create 3 Tier" />
                <br />
                <br />
                <asp:CheckBox ID="chkShow" runat="server" BorderStyle="Inset" Checked="True" Text="Show"
                    Width="65px" />
                <br />
                <br />
                &nbsp;&nbsp;
                <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Create" />
                <br />
                <br />
                &nbsp;
                <asp:GridView ID="GridView1" runat="server" Width="324px">
                </asp:GridView>
            </div>
        </form>
    </body>
</html>
