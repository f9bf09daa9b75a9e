<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Home.aspx.cs" Inherits="ASP.Home" EnableSessionState ="True" %>
<%@ Import Namespace ="System.Data.SqlClient" %>
<%@ Import Namespace ="System.Data" %>
<%@ Import Namespace ="System.IO" %>
<%@ Import Namespace ="System.Xml" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Jordan's Code Generator</title>
    <style type="text/css">
        .style1
        {
            width: 99px;
        }
        .style2
        {
            width: 123px;
        }
    </style>
</head>
<body>
    <form id="form1" runat="server" style="text-align:center">
    <div>
        <table style="width: 1169px; height: 263px">
            <tr>
                <td class="style1">
                </td>
                <td class="style2">
                    <asp:Label ID="Label1" runat="server" Text="Select Table  Name" Width="117px"></asp:Label></td>
                <td style="width: 53px">
                    <asp:DropDownList ID="ddlTable" runat="server" Width="217px">
                    </asp:DropDownList></td>
                <td style="width: 100px" align="left">
                    <asp:CheckBox ID="chkSave" runat="server" Text="Save" Width="87px" Checked="True" />
                    <asp:TextBox ID="txtClassName" runat="server" Width="215px"></asp:TextBox>
                </td>
                <td style="width: 100px" align="left">
                        <asp:CheckBox ID="chkUpdate" runat="server" Text="Update" Width="100px" Checked="True" />
                        <asp:RadioButton ID="rbtn2" runat="server" Checked="True" GroupName="a" Text="Two  Tier " ToolTip="Two Tier " Width="95px" />
                </td>
                <td style="width: 100px; height: 22px;" align="left">
                    <asp:CheckBox ID="chkDelete" runat="server" Text="Delete" Width="100px" Checked="True" />
                    <asp:RadioButton ID="rbtn3" runat="server" GroupName="a" Text="Three Tier " ToolTip="Three Tier " /></td>
                <td style="width: 100px" align="left">
                    <asp:CheckBox ID="chkShow" runat="server" Text="Show" Width="92px" Checked="True" />
                    <asp:Button ID="Button1" runat="server" Text="Create" OnClick="Button1_Click" /></td>
                <td style="width: 100px">
                </td>
                <td style="width: 100px">
                </td>
            </tr>
            <tr>
                <td colspan="5" align="center">
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="False">
            <Columns>
                <asp:TemplateField>
                    <HeaderTemplate> Column Name </HeaderTemplate>
                    <ItemTemplate>
        <asp:Label ID="lblColName" runat="server" Text='<%# Eval("column_name") %>'></asp:Label> 
       </ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <HeaderTemplate> Data Type </HeaderTemplate>
                    <ItemTemplate>
        <asp:Label ID="lblDataType" runat="server" Text='<%# Eval("data_type") %>'></asp:Label> 
       </ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <HeaderTemplate> Is Null  </HeaderTemplate>
                    <ItemTemplate>
        <asp:Label ID="lblNullAble" runat="server" Text='<%# Eval("is_nullable") %>'></asp:Label> 
       </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
                </td>
            </tr>
        </table>
    
    
    </div>
    </form>
</body>
</html>
