<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="adminlogin.aspx.cs" Inherits="adminlogin" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>College Automation Package</title>
</head>
<body bgcolor="#D1DCEB">
    <form id="form1" runat="server">
        <table border="0" align="center" cellpadding="3" cellspacing="0" bgcolor="#FAFCFE">
            <tr>
                <td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="style24" ForeColor="Red"></asp:Label></td>
            </tr>
            <tr>
                <td align="right">LOG IN ID :</td>
                <td><asp:TextBox ID="txtId" runat="server" Width="90px"></asp:TextBox></td>
            </tr>
            <tr>
                <td align="right">Password :</td>
                <td><asp:TextBox ID="txtPwd" runat="server" Width="90px" TextMode="Password"></asp:TextBox>
                    <asp:ImageButton ID="imgBtn" runat="server" ImageUrl="collegeimages/login_20.gif" AlternateText="Log In" OnClick="imgBtn_Click" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
