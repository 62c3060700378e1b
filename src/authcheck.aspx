<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="authcheck.aspx.cs" Inherits="authcheck" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>College Automation Package</title>
    <%-- Hidden here, not by style="" on the divs: Mono keeps a markup style over the one the code sets after a postback. --%>
    <style type="text/css">#divMsg, #divKey { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server"></asp:ScriptManager>
        <asp:Label ID="lblError" runat="server" ForeColor="Red"></asp:Label>
        <div id="divMsg" runat="server">
            <asp:Label ID="lblMessage" runat="server"></asp:Label>
            <asp:LinkButton ID="lnkOpen" runat="server" OnClick="lnkOpen_Click">here</asp:LinkButton>
        </div>
        <div id="divKey" runat="server">
            <table>
                <tr>
                    <td>Lock code :</td>
                    <td><asp:TextBox ID="txtLock" runat="server" Width="400px"></asp:TextBox></td>
                </tr>
                <tr>
                    <td>Licence key :</td>
                    <td><asp:TextBox ID="txtKey" runat="server" Width="400px"></asp:TextBox></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Button ID="btnOK" runat="server" Text="OK" OnClick="btnOK_Click" /></td>
                </tr>
            </table>
        </div>
    </form>
</body>
</html>
